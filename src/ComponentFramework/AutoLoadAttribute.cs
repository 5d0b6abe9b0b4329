using System;

namespace ComponentFramework
{
    /// <summary>
    /// Marks a component that the core creates when the program starts.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AutoLoadAttribute : Attribute
    {
    }
}

using System;

namespace ComponentFramework
{
    /// <summary>
    /// Marks a property that the core sets to the service of its type.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ServiceDependencyAttribute : Attribute
    {
    }
}

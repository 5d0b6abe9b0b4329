namespace ComponentFramework
{
    /// <summary>
    /// Marks an interface under which a component serves the others.
    /// </summary>
    public interface IService
    {
    }
}

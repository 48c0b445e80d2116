// Stand-in for Unity's ContainerControlledLifetimeManager under its old namespace
// Microsoft.Practices.Unity: the Unity 5 package's own, under the old name.
namespace Microsoft.Practices.Unity
{
    /// <summary>
    /// One instance for the life of the container.
    /// </summary>
    public class ContainerControlledLifetimeManager : global::Unity.Lifetime.ContainerControlledLifetimeManager
    {
    }
}

// Stand-in for the Composite Application Library's module contract (no registry serves the
// library): only what this program calls.
namespace Microsoft.Practices.Composite.Modularity
{
    /// <summary>
    /// A plug-in module; the host creates it and calls Initialize once.
    /// </summary>
    public interface IModule
    {
        void Initialize();
    }
}

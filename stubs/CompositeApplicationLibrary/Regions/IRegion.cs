// Stand-in for the Composite Application Library's region contract (no registry serves the
// library): only what this program calls.
namespace Microsoft.Practices.Composite.Regions
{
    /// <summary>
    /// A control of the window that shows views.
    /// </summary>
    public interface IRegion
    {
        /// <summary>Shows the view where the region shows one view at a time.</summary>
        void Activate(object view);

        /// <summary>Hides the view if it is the one shown.</summary>
        void Deactivate(object view);
    }
}

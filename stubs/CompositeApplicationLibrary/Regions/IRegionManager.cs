// Stand-in for the Composite Application Library's region manager contract (no registry serves
// the library): only what this program calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Composite.Regions
{
    /// <summary>
    /// Places the modules' views into the named regions of the host's window.
    /// </summary>
    public interface IRegionManager
    {
        /// <summary>
        /// The regions whose controls are there, by name; reading a missing one throws.
        /// </summary>
        IDictionary<string, IRegion> Regions { get; }

        /// <summary>
        /// Registers a factory of views for a region: each view is created when the region's
        /// control is there, at once if it already is.
        /// </summary>
        void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);
    }
}

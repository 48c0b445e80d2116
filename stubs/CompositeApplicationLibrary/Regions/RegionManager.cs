// Stand-in for the Composite Application Library's region manager (no registry serves the
// library). A control becomes a region through the attached property RegionName; the region
// manager that it joins is the one set on the host's window with SetRegionManager, which the
// controls inside the window inherit.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Practices.Composite.Regions
{
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty =
            DependencyProperty.RegisterAttached("RegionName", typeof(string), typeof(RegionManager),
                new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty =
            DependencyProperty.RegisterAttached("RegionManager", typeof(RegionManager), typeof(RegionManager),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits));

        private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();
        private readonly Dictionary<string, List<Func<object>>> _registrations = new Dictionary<string, List<Func<object>>>();

        public IDictionary<string, IRegion> Regions
        {
            get { return _regions; }
        }

        public void RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            List<Func<object>> factories;
            if (!_registrations.TryGetValue(regionName, out factories))
            {
                factories = new List<Func<object>>();
                _registrations.Add(regionName, factories);
            }
            factories.Add(getContentDelegate);

            IRegion region;
            if (_regions.TryGetValue(regionName, out region))
            {
                ((Region)region).Add(getContentDelegate());
            }
        }

        /// <summary>
        /// Creates the views registered for a region; the host calls it for a region that it
        /// fills itself, such as a menu.
        /// </summary>
        public IEnumerable<object> GetContents(string regionName)
        {
            List<Func<object>> factories;
            if (!_registrations.TryGetValue(regionName, out factories))
            {
                return Enumerable.Empty<object>();
            }
            return factories.Select(factory => factory()).ToList();
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public static RegionManager GetRegionManager(DependencyObject element)
        {
            return (RegionManager)element.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject element, RegionManager value)
        {
            element.SetValue(RegionManagerProperty, value);
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            Control control = element as Control;
            if (control == null)
            {
                return;
            }
            // The control joins its region manager once it is in the window, where it inherits it.
            if (control.IsLoaded)
            {
                CreateRegion(control);
            }
            else
            {
                RoutedEventHandler loaded = null;
                loaded = (sender, args) =>
                    {
                        control.Loaded -= loaded;
                        CreateRegion(control);
                    };
                control.Loaded += loaded;
            }
        }

        private static void CreateRegion(Control control)
        {
            RegionManager regionManager = GetRegionManager(control);
            string regionName = GetRegionName(control);
            if (regionManager == null || regionManager._regions.ContainsKey(regionName))
            {
                return;
            }
            Region region = new Region(control);
            regionManager._regions.Add(regionName, region);
            foreach (object view in regionManager.GetContents(regionName))
            {
                region.Add(view);
            }
        }
    }
}

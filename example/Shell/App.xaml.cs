using System.Linq;
using System.Windows;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Talrelia.CALExtensions;
using Talrelia.SystemManager.AudioManager;
using Talrelia.SystemManager.HandsetManager;

namespace Talrelia.Shell
{
    /// <summary>
    /// Does the host's part for the two modules: the container, the region manager and the
    /// event aggregator that they are handed, the window with their regions, and their start.
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            IUnityContainer container = new UnityContainer();
            RegionManager regionManager = new RegionManager();
            container.RegisterInstance<IRegionManager>(regionManager);
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            ShellWindow shell = new ShellWindow();
            RegionManager.SetRegionManager(shell, regionManager);

            container.Resolve<AudioManagerModule>().Initialize();
            container.Resolve<HandsetManagerModule>().Initialize();

            shell.AddMenuItems(regionManager.GetContents("MenuRegion").Cast<MenuComponent[]>().SelectMany(items => items));
            shell.Show();
        }
    }
}

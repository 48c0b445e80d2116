using Microsoft.Practices.Composite.Modularity;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using Talrelia.SystemManager.AudioManager.View;
using Talrelia.SystemManager.AudioManager.ViewModel;
using Talrelia.CALExtensions;

namespace Talrelia.SystemManager.AudioManager
{
    public class AudioManagerModule : IModule
    {
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;

        #region Constructor and implementation of IModule

        public AudioManagerModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        public void Initialize()
        {
            // Register with Unity
            _container.RegisterType<IAudioManagerView, AudioManagerView>();
            // Registered without a lifetime manager, so every Resolve creates a new view model and
            // a new view.
            _container.RegisterType<IAudioManagerViewModel, AudioManagerViewModel>();

            // Register a callback that the CAL region manager will call when it is
            // ready for the new view to be shown. This view will then be embedded
            // in the tabbed region managed by CAL.
            _regionManager.RegisterViewWithRegion(
                "TabbedRegion", 
                () => _container.Resolve<IAudioManagerViewModel>().View);
        }

        #endregion
    }
}

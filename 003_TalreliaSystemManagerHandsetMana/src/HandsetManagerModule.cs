namespace Talrelia.SystemManager.HandsetManager
{
    using Talrelia.SystemManager.HandsetManager.View;
    using Talrelia.SystemManager.HandsetManager.ViewModel;
    using Microsoft.Practices.Composite.Modularity;
    using Microsoft.Practices.Composite.Regions;
    using Microsoft.Practices.Unity;

    /// <summary>
    /// Provides the module initialisation for the Handset Module. This will register all the classes used 
    /// within this module e.g. views and associated view models.
    /// </summary>
    public class HandsetManagerModule: IModule
    {
        private readonly IUnityContainer _container;
        private readonly IRegionManager _regionManager;

        public HandsetManagerModule(IUnityContainer container, IRegionManager regionManager)
        {
            _container = container;
            _regionManager = regionManager;
        }

        /// <summary>
        /// Registers views, view models and links them to Prism regions. This should be called by the bootstrapper   
        /// or <see cref="ModuleManager"/> when initialising this module.
        /// </summary>
        public void Initialize()
        {
            // register views
            this._container.RegisterType<IHandsetManagerView, HandsetManagerView>();
            // Each view interface gets two named registrations and no default one, so each view
            // has to be resolved by its name. The names tell the simple and advanced variants
            // apart.
            this._container.RegisterType<IHandsetsView, HandsetsViewAdvanced>("AdvancedHandsetView");
            this._container.RegisterType<IBaseStationsView, BaseStationsViewSimple>("SimpleBSView");
            this._container.RegisterType<IHandsetsView, HandsetsViewSimple>("SimpleHandsetView");
            this._container.RegisterType<IBaseStationsView, BaseStationsViewAdvanced>("AdvancedBSView");
            

            // register view models
            this._container.RegisterType<IHandsetManagerViewModel, HandsetManagerViewModel>(
                new ContainerControlledLifetimeManager());

            // link views to region names
            this._regionManager.RegisterViewWithRegion(
                "TabbedRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().View);
            // These lambdas run only when Prism creates the region. Because of the
            // container-controlled lifetime above, every one resolves the same view model
            // instance, so the tab, menu and region views all share one state.
            this._regionManager.RegisterViewWithRegion(
                "MenuRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().MenuItems);

            // The simple and advanced views go into the same region, so both are present in it
            // together.
            this._regionManager.RegisterViewWithRegion(
                "HandsetsRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().HandsetsViewSimple);

            this._regionManager.RegisterViewWithRegion(
                "HandsetsRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().HandsetsViewAdvanced);

            this._regionManager.RegisterViewWithRegion(
                "BaseStationsRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().BaseStationsViewSimple);

            this._regionManager.RegisterViewWithRegion(
                "BaseStationsRegion",
                () => this._container.Resolve<IHandsetManagerViewModel>().BaseStationsViewAdvanced);

        }
    }
}

namespace Talrelia.SystemManager.HandsetManager.View
{
    using Talrelia.SystemManager.HandsetManager.ViewModel;

    /// <summary>
    /// This provides public access to the methods of the Basestation views.
    /// Always use an interface for views.
    /// </summary>
    public interface IBaseStationsView
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>the view model.</value>
        IHandsetManagerViewModel ViewModel { get; set; }

        /// <summary>
        /// Deselects the handsets in the view 
        /// </summary>
        void DeselectAll();

        /// <summary>
        /// Sets the default sort.
        /// </summary>
        void SetDefaultSort();
    }
}

namespace Talrelia.SystemManager.HandsetManager.View
{
    using Talrelia.SystemManager.HandsetManager.ViewModel;

    /// <summary>
    /// This provides public access to the methods of the HandsetManagerView class.
    /// Always use an interface for views.
    /// </summary>
    public interface IHandsetManagerView
    {
        /// <summary>Gets or sets the view model.</summary>
        /// <value>the view model.</value>
        IHandsetManagerViewModel ViewModel { get; set; }
    }
}

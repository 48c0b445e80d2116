namespace Talrelia.SystemManager.HandsetManager.View
{
    using Talrelia.SystemManager.HandsetManager.ViewModel;

    /// <summary>
    /// This provides public access to the methods of the ReindexHandsets class.
    /// Always use an interface for views.
    /// </summary>
    public interface IReindexHandsetsView
    {
        /// <summary>
        /// Gets or sets the view model.
        /// </summary>
        /// <value>the view model.</value>
        IReindexHandsetsViewModel ViewModel { get; set; }        
    }
}

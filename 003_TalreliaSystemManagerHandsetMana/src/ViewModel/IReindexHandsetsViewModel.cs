namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    using Talrelia.SystemManager.HandsetManager.View;

    /// <summary>
    /// This provides public access to the methods and properties of the ReindexHandsetsViewModel class.
    /// Always use an interface for view models.
    /// </summary>
    public interface IReindexHandsetsViewModel
    {
        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>the view.</value>
        IReindexHandsetsView View { get; }
    }
}

namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    using Talrelia.SystemManager.HandsetManager.View;

    /// <summary>
    /// This provides public access to the methods and properties of the SetRadioChannelViewModel class.
    /// Always use an interface for view models.
    /// </summary>
    public interface ISetRadioChannelViewModel
    {
        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <value>the view.</value>
        ISetRadioChannelView View { get; }
    }
}

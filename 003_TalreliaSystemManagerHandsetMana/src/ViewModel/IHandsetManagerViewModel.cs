namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    using System.Collections;

    using Talrelia.CALExtensions;
    using Talrelia.SystemManager.HandsetManager.View;

    /// <summary>
    /// This provides public access to the methods and properties of the HandsetManagerViewModel class.
    /// Always use an interface for view models.
    /// </summary>
    public interface IHandsetManagerViewModel : IMenuModel
    {
        /// <summary>Gets the view.</summary>
        /// <value>the view.</value>
        IHandsetManagerView View { get; }

        /// <summary>
        /// Gets the Advanced HandsetsView
        /// </summary>
        /// <value>The Advanced handsetview</value>
        IHandsetsView HandsetsViewAdvanced { get; }

        /// <summary>
        /// Gets the HandsetsView
        /// </summary>
        /// <value>The Simple handsetview</value>
        IHandsetsView HandsetsViewSimple { get; }

        /// <summary>
        /// Gets hold of the Advanced BaseStationsView
        /// </summary>
        /// <value>The Advanced BSview</value>
        IBaseStationsView BaseStationsViewAdvanced { get; }

        /// <summary>
        /// Gets hold of the BaseStationsView
        /// </summary>
        /// <value>The Simple BSview</value>
        IBaseStationsView BaseStationsViewSimple { get; }

        /// <summary>
        /// Updates the menu, and gets the firmware version if not got it so far.
        /// </summary>
        void BaseStationsGotFocus();

        /// <summary>
        /// Updates the menu, and gets the firmware version if not got it so far.
        /// </summary>
        void HandsetsGotFocus();
        
        /// <summary>
        /// Handling removed and added items
        /// </summary>
        /// <param name="addedItems">the added items</param>
        /// <param name="removedItems">the removed items</param>
        void SelectedItemsChanged(IList addedItems, IList removedItems);
    }
}

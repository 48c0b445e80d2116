using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    /// <summary> 
    /// Implements a collection class that exposes INotifyCollectionChanged.
    /// With the added ability to suppress notification. 
    /// </summary> 
    public class BetterObservableCollection<T> : ObservableCollection<T>, INotifyCollectionChanged
    { 
        /// <summary>
        /// Implements the INoifyCollecitonChanged event so we can tell XAML when to 
        /// update the UI, independant of .NET's ObservableCollection.CollectionChanged 
        /// routed event so we can fire the event from an override.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary> 
        /// Gets a value indicating whether multiple edits to the collection
        /// are to be treated as a single edit appearing to XAML and the UI. 
        /// </summary> 
        public bool IsEditing { get; private set; }

        /// <summary> 
        /// Starts a batch transaction.
        /// This will prevent XAML and the UI from recieving collection changed events 
        /// until EndEdit is called.
        /// </summary> 
        public void BeginEdit()
        {
            // If we are not already editing
            if (!IsEditing)
            {
                // We are now
                this.IsEditing = true;
            }
        }

        /// <summary>
        /// Ends an edit. XAML and the UI will recieve collection changed events again.
        /// </summary>
        public void EndEdit()
        { 
            // If we are editing
            if(IsEditing)
            { 
                // We are not editing any longer
                this.IsEditing = false;

                // Fire collection changed event to alert UI and XAML to reapply query
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            }
        }

        /// <summary>
        /// Override of OnCollectionChanged.
        /// </summary>
        /// <param name="e">The event argument.</param>
        protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Call the base event handler
            base.OnCollectionChanged(e);

            // If anyone is listening and we are not in edit mode.
            if (null != CollectionChanged && !IsEditing)
            {
                // Pass the event on to the listeners
                CollectionChanged(this, e);
            }
        }
    }
}

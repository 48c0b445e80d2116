/*
 * Code-behind for a user control that lists handsets in a data grid and forwards the grid's
 * selection and focus events to the view model held in DataContext. SetDefaultSort wraps the
 * Handsets collection in its default collection view sorted by HandsetIndex and makes that the
 * grid's source.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;    
using System.Windows.Data;
using Talrelia.SystemManager.HandsetManager.ViewModel;


namespace Talrelia.SystemManager.HandsetManager.View
{
    public partial class HandsetsViewSimple : UserControl, IHandsetsView
    {
        public HandsetsViewSimple()
        {
            InitializeComponent();
        }

        public IHandsetManagerViewModel ViewModel
        {
            get { return DataContext as IHandsetManagerViewModel; }
            set { DataContext = value; }
        }

        public void DeselectAll()
        {
            dataGrid.UnselectAll();
        }

        public void SetDefaultSort()
        {
            // Set the sort and reset the items source to new default
            ICollectionView view = CollectionViewSource.GetDefaultView(((HandsetManagerViewModel)DataContext).Handsets);
            // The default view is shared by every binding to the same Handsets collection, so the
            // sort applies to all of them; each call appends one more sort description.
            view.SortDescriptions.Add(new SortDescription("HandsetIndex", ListSortDirection.Ascending));
            dataGrid.ItemsSource = view;                      
        }

        private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ViewModel.SelectedItemsChanged(e.AddedItems, e.RemovedItems);
        }

        private void DataGrid_GotFocus(object sender, RoutedEventArgs e)
        {
            ViewModel.HandsetsGotFocus();
        }
    }
}

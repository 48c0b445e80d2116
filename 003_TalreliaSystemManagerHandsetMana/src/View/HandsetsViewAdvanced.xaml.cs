/*
 * Code-behind for the advanced handsets grid, which forwards selection changes and focus to the
 * view model. SetDefaultSort requires DataContext to be a HandsetManagerViewModel. It sorts its
 * Handsets by HandsetIndex through the default collection view, which is shared by every binding
 * to that collection, and assigns that view as the grid's source.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;

using Talrelia.SystemManager.HandsetManager.ViewModel;


namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for HandsetsViewAdvanced.xaml
	/// </summary>
	public partial class HandsetsViewAdvanced : UserControl, IHandsetsView
	{
		#region Constructor
		/// <summary>
		/// The constructor
		/// </summary>
		public HandsetsViewAdvanced()
		{
			InitializeComponent();
		}
		#endregion

		#region ViewModel
		/// <summary>
		/// This returns null if DataContext does not implement IHandsetManagerViewModel.
		/// </summary>
		public IHandsetManagerViewModel ViewModel { get { return DataContext as IHandsetManagerViewModel; } set { DataContext = value; } }
		#endregion

		#region IManagementView Members

		public void DeselectAll()
		{
			dataGrid.UnselectAll();
		}

		#endregion

		#region IManagementView Members

		public void SetDefaultSort()
		{
			// Set the sort order to Id increasing
			ICollectionView view = CollectionViewSource.GetDefaultView(((HandsetManagerViewModel)DataContext).Handsets);
			// Each call adds one more SortDescription, and earlier ones stay in place.
			view.SortDescriptions.Add(new SortDescription("HandsetIndex", ListSortDirection.Ascending));
			dataGrid.ItemsSource = view;
		}

		#endregion

		#region Event handler
		private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ViewModel.SelectedItemsChanged(e.AddedItems, e.RemovedItems);
		}

		private void DataGrid_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			// Focus here is reported as handset focus, unlike the base-station grids.
			ViewModel.HandsetsGotFocus();
		}


		#endregion

	}
}

/*
 * Code-behind for a grid of base stations that passes its selection and focus changes on to the
 * view model held in DataContext. SetDefaultSort must run after DataContext holds a
 * HandsetManagerViewModel. It sorts that view model's BaseStations through the default collection
 * view and binds the grid to that view.
 */
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Data;

using Talrelia.SystemManager.HandsetManager.ViewModel;


namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for BaseStationsViewAdvanced.xaml
	/// </summary>
	public partial class BaseStationsViewAdvanced : UserControl, IBaseStationsView
	{
		#region Constructor
		/// <summary>
		/// The constructor
		/// </summary>
		public BaseStationsViewAdvanced()
		{
			InitializeComponent();
		}
		#endregion

		#region ViewModel
		/// <summary>
		/// This is null when DataContext is not an IHandsetManagerViewModel, and the handlers below
		/// use it without a check.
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
			ICollectionView view = CollectionViewSource.GetDefaultView(((HandsetManagerViewModel)DataContext).BaseStations);
			// Each call appends another SortDescription and keeps any earlier ones on the shared
			// default view.
			view.SortDescriptions.Add(new SortDescription("HandsetIndex", ListSortDirection.Ascending));
			dataGrid.ItemsSource = view;
		}

		#endregion

		#region Event handler
		private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// Only the items that changed are forwarded, so the view model keeps the full
			// selection itself.
			ViewModel.SelectedItemsChanged(e.AddedItems, e.RemovedItems);
		}

		private void DataGrid_GotFocus(object sender, System.Windows.RoutedEventArgs e)
		{
			ViewModel.BaseStationsGotFocus();
		}
		#endregion

	}
}

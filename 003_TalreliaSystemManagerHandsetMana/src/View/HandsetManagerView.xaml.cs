using System.Windows.Controls;

using Talrelia.SystemManager.HandsetManager.ViewModel;


namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for HandsetManagerView.xaml
	/// </summary>
	public partial class HandsetManagerView : UserControl, IHandsetManagerView
	{
		#region Constructor
		/// <summary>
		/// The constructor
		/// </summary>
		public HandsetManagerView()
		{
			InitializeComponent();
		}
		#endregion

		#region ViewModel
		public IHandsetManagerViewModel ViewModel { get { return DataContext as IHandsetManagerViewModel; } set { DataContext = value; } }
		#endregion

		#region Event handler
		/// <summary>
		/// ViewModel is null unless DataContext implements IHandsetManagerViewModel, so this would
		/// throw in that case.
		/// </summary>
		private void DataGrid_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			ViewModel.SelectedItemsChanged(e.AddedItems, e.RemovedItems);
		}
		#endregion

	}
}

using System.Windows.Controls;

using Talrelia.SystemManager.HandsetManager.ViewModel;


namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for HandsetManagerView.xaml
	/// The code behind for the HandsetManagerView class. This view deals with the interaction with Handset manager fuctions. 
	/// The datacontext will be set return by the resolver <see cref="HandsetManagerModule.Initialize"/>.
	/// </summary>
	public partial class HandsetManagerView : UserControl, IHandsetManagerView
	{
		#region Constructor
		/// <summary>
		/// The constructor
		/// Initializes a new instance of the <see cref="HandsetManagerView"/> class.
		/// </summary>
		public HandsetManagerView()
		{
			// Loads the XAML for this view. ViewModel is not set here, so it stays null until
			// whoever creates the view assigns it.
			InitializeComponent();
		}
		#endregion

		#region ViewModel
		/// <summary>
		/// Gets or sets the viewmodel
		/// </summary>
		/// <value>the view model.</value>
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

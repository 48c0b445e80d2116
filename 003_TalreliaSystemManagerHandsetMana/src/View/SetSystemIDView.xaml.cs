using System;
using System.Windows;
using System.Windows.Controls;

using Talrelia.SystemManager.HandsetManager.ViewModel;

namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for SetSystemIDView.xaml
	/// </summary>
	public partial class SetSystemIDView : Window, ISetSystemIDView
	{
		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		public SetSystemIDView()
		{
			// The validation handler can only be attached after InitializeComponent has created
			// systemID.
			InitializeComponent();
			// Hook up the system id validation event.
			Validation.AddErrorHandler(systemID, SystemID_ValidationError);
		}
		#endregion

		#region ViewModel
		public ISetSystemIDViewModel ViewModel { get { return DataContext as ISetSystemIDViewModel; } set { DataContext = value; } }
		#endregion

		#region Event handler
		/// <summary>
		/// Called when the visibility of the form changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Focus is deferred to Render priority so that it lands on the text box once the
			// window is shown.
			if (Visibility == Visibility.Visible)
			{
				// This will ensure keyboard focus is set correctly.
				Dispatcher.BeginInvoke(
					new Action(() => System.Windows.Input.Keyboard.Focus(systemID)),
					System.Windows.Threading.DispatcherPriority.Render);
			}
		}

		/// <summary>
		/// Sets the tooltip when we fail validation, and clears it once no error is left.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SystemID_ValidationError(object sender, ValidationErrorEventArgs e)
		{
			// Set the tool to the validation error message.
			if (e.Action == ValidationErrorEventAction.Added)
				((Control)sender).ToolTip = (string)e.Error.ErrorContent;
			else if (!Validation.GetHasError((Control)sender))
				((Control)sender).ToolTip = null;
		}

		/// <summary>
		/// This closes the dialog with a true result regardless of whether the command was allowed
		/// to run.
		/// </summary>
		private void SetSysIdButton_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}
		#endregion

	}
}

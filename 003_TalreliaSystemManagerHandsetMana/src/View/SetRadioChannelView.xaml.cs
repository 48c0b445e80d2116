using System;
using System.Windows;
using System.Windows.Controls;

using Talrelia.SystemManager.HandsetManager.ViewModel;

namespace Talrelia.SystemManager.HandsetManager.View
{
	/// <summary>
	/// Interaction logic for SetRadioChannelView.xaml
	/// </summary>
	public partial class SetRadioChannelView : Window, ISetRadioChannelView
	{
		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		public SetRadioChannelView()
		{
			// InitializeComponent must run first, because radioChannel is only assigned during
			// that call.
			InitializeComponent();
			// Hook up the radio channel validation event.
			Validation.AddErrorHandler(radioChannel, RadioChannel_ValidationError);
		}
		#endregion

		#region ViewModel
		public ISetRadioChannelViewModel ViewModel { get { return DataContext as ISetRadioChannelViewModel; } set { DataContext = value; } }
		#endregion

		#region Event handler
		/// <summary>
		/// Called when the visibility of the form changes.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			// Focus is deferred to Render priority so that it is applied after the window has
			// finished becoming visible.
			if (Visibility == System.Windows.Visibility.Visible)
			{
				// This will ensure keyboard focus is set correctly.
				Dispatcher.BeginInvoke(
					new Action(() => System.Windows.Input.Keyboard.Focus(radioChannel)),
					System.Windows.Threading.DispatcherPriority.Render );
			}
		}

		/// <summary>
		/// Sets the tooltip when we fail validation, and clears it once no error is left.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void RadioChannel_ValidationError(object sender, ValidationErrorEventArgs e)
		{
			// Set the tool to the validation error message.
			if (e.Action == ValidationErrorEventAction.Added)
				((Control)sender).ToolTip = (string)e.Error.ErrorContent;
			else if (!Validation.GetHasError((Control)sender))
				((Control)sender).ToolTip = null;
		}


		/// <summary>
		/// The dialog result is set and the window closed even if the command was disabled. The
		/// owner has to decide, from the bound values, whether a change was actually requested.
		/// </summary>
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = true;
			this.Close();
		}
		#endregion

	}
}

/*
 * Code-behind for a dialog window that asks for a start index in a numeric text box. The
 * constructor hooks validation errors on that box so the error text shows as its tooltip. The box
 * gets keyboard focus when the window becomes visible. The button sets DialogResult to true before
 * closing, so the caller sees the dialog as accepted.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;    
using Talrelia.SystemManager.HandsetManager.View.Controls;
using Talrelia.SystemManager.HandsetManager.ViewModel;
namespace Talrelia.SystemManager.HandsetManager.View
{
    public partial class ReindexHandsetsView : Window, IReindexHandsetsView
    {
        public ReindexHandsetsView()
        {
            InitializeComponent();
            startIndex.AddHandler(Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(StartIndex_ValidationError));

        }

        public IReindexHandsetsViewModel ViewModel
        {
            get { return DataContext as IReindexHandsetsViewModel; }
            set { DataContext = value; }
        }

        private void UserControl_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (Visibility == Visibility.Visible)
            {
                // Focus is queued on the dispatcher at Render priority, so it runs after the
                // visibility change has been handled rather than inside it.
                Dispatcher.BeginInvoke(new Action(delegate() { Keyboard.Focus(startIndex); }), System.Windows.Threading.DispatcherPriority.Render);
            }
        }

        private void StartIndex_ValidationError(object sender, ValidationErrorEventArgs e)
        {
            // A replaced error is removed after its successor is added, so the tooltip is only
            // cleared once no error is left.
            if (e.Action == ValidationErrorEventAction.Added)
                ((Control)sender).ToolTip = (string)e.Error.ErrorContent;
            else if (!Validation.GetHasError((Control)sender))
                ((Control)sender).ToolTip = null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }
    }
}

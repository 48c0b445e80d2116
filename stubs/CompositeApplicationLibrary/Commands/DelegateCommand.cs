// Stand-in for the Composite Application Library's DelegateCommand (no registry serves the
// library): a command that calls back into the view model.
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace Microsoft.Practices.Composite.Presentation.Commands
{
    /// <summary>
    /// An ICommand that runs one delegate and asks another whether it may run.
    /// </summary>
    public class DelegateCommand<T> : ICommand
    {
        private readonly Action<T> _executeMethod;
        private readonly Func<T, bool> _canExecuteMethod;

        public DelegateCommand(Action<T> executeMethod, Func<T, bool> canExecuteMethod)
        {
            _executeMethod = executeMethod;
            _canExecuteMethod = canExecuteMethod;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return _canExecuteMethod == null || _canExecuteMethod((T)parameter);
        }

        public void Execute(object parameter)
        {
            _executeMethod((T)parameter);
        }

        /// <summary>
        /// Raises CanExecuteChanged; called from another thread, it raises it on the
        /// application's dispatcher, where the bound controls live.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            Dispatcher dispatcher = Application.Current != null ? Application.Current.Dispatcher : null;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.BeginInvoke(new Action(OnCanExecuteChanged));
            }
            else
            {
                OnCanExecuteChanged();
            }
        }

        private void OnCanExecuteChanged()
        {
            EventHandler handler = CanExecuteChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}

/*
 * Renumbers a set of handsets with consecutive indices, starting from a chosen index. The
 * constructor binds itself to the view and creates a ConnectorManagementProxy. Any failure there
 * is shown in a message box and leaves the proxy null, which keeps the command disabled. Handsets
 * must be assigned before the command state or validation is queried, because both read its Count.
 * Changing StartIndex re-queries the command, and the IDataErrorInfo indexer reports the same
 * overflow test as a message.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using APIInterfaces;
using ConnectorManagementAPIProxy;

using Talrelia.MVVM;
using Talrelia.SystemManager.HandsetManager.Properties;
using Talrelia.SystemManager.HandsetManager.View;

using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Presentation.Events;
using Microsoft.Practices.Unity;


namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
	public class ReindexHandsetsViewModel : ViewModelBase, IReindexHandsetsViewModel, IConnectorManagementEvents, IDisposable, IDataErrorInfo
	{
		private int _startIndex = 1;
		/// <summary>
		/// This upper bound is read from settings once, when the instance is created.
		/// </summary>
		private int maxHandsetIndex = Settings.Default.MaxHandsetIndex;
		private DelegateCommand<object> reindexHandsetsCommand;
		ConnectorManagementProxy _connectorManagementProxy;
		private ObservableCollection<HandsetViewModel> _handsets;


		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="view"></param>
		public ReindexHandsetsViewModel(IReindexHandsetsView view, IEventAggregator eventAggregator)
		{
			try
			{
				View = view;
				View.ViewModel = this;
				_connectorManagementProxy = new ConnectorManagementProxy(this, "ConnectorManagement");
				_eventAggregator = eventAggregator;
			}
			catch (System.ServiceModel.EndpointNotFoundException endPoint)
			{
				MessageBox.Show(
					"The TALRELIA Hub service cannot be found." + System.Environment.NewLine + System.Environment.NewLine +
					endPoint.Message,
					Resources.HandsetManager,
					MessageBoxButton.OK,
					MessageBoxImage.Error);
			}
			catch (System.Exception e)
			{
				MessageBox.Show("Exception : " + e.Message);
			}
		}
		#endregion

		#region Properties
		public ObservableCollection<HandsetViewModel> Handsets
		{
			get
			{
				return _handsets;
			}
			set
			{
				_handsets = value;
			}
		}

		public int StartIndex
		{
			get
			{
				return _startIndex;
			}
			set
			{
				_startIndex = value;
				OnPropertyChanged("StartIndex");
				// The command's state depends on the start index, so it is re-queried.
				if (reindexHandsetsCommand != null)
				{
					reindexHandsetsCommand.RaiseCanExecuteChanged();
				}
			}
		}
		#endregion

		#region Commands

		public ICommand ReindexHandsetsCommand
		{
			get
			{
				if (reindexHandsetsCommand == null)
				{
					// The command is created lazily on first access, so until then the StartIndex
					// setter has nothing to re-query.
					reindexHandsetsCommand = new DelegateCommand<object>(this.ReindexHandsets, this.CanReindexHandsets);
				}
				return reindexHandsetsCommand;
			}
		}
		#endregion

		#region IDataErrorInfo Members

		public string Error
		{
			// An empty string reports no object-level error, and only the indexer validates
			// fields.
			get { return string.Empty; }
		}

		#endregion


		public IReindexHandsetsView View { get; set; }

		private IEventAggregator _eventAggregator;

		#region Command handler
		private void ReindexHandsets(object param)
		{
			int newIndex = StartIndex;
			foreach (HandsetViewModel h in _handsets)
			{
				// Indices follow the collection's order, with one request per handset. For
				// example, StartIndex 5 with three handsets sends 5, 6 and 7.
				_connectorManagementProxy.RequestReindex((uint)h.HandsetId, newIndex++);
			}
		}

		/// <summary>
		/// The last index assigned is StartIndex + Count - 1. With a maximum of 100 and three
		/// handsets, StartIndex 98 ends at 100 and is allowed, while 99 ends at 101 and disables
		/// the command.
		/// </summary>
		private bool CanReindexHandsets(object param)
		{
			//Check that the hub was reached and that there is no threat of an index overflow.
			if (_connectorManagementProxy != null && StartIndex + Handsets.Count-1 <= maxHandsetIndex)
				return true;
			return false;
		}
		# endregion


		#region IDataErrorInfo Members

		public string this[string columnName]
		{
			get
			{
				if (columnName == "StartIndex")
				{
					// This is the same range test as CanReindexHandsets without the proxy check,
					// and the message is formatted with the rejected start index.
					if (StartIndex + Handsets.Count-1 <= maxHandsetIndex)
						return null;
					else
						return string.Format(Resources.WarningStartIndex, StartIndex);
				}
				return null;
			}
		}


		#endregion

		#region IAlarmEvents
		/// <summary>
		/// The event handler is left empty, so alarm mode changes do nothing in this view model.
		/// </summary>
		public void AlarmModeChangedEvent(AlarmMode mode)
		{
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// There is nothing to release if the proxy was never created in the constructor.
		/// </summary>
		public void Dispose()
		{
			if (_connectorManagementProxy != null)
				_connectorManagementProxy.UnsubscribeFromAllTopics();
		}

		#endregion

	}
}

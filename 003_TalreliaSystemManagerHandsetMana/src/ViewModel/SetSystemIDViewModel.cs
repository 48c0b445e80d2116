/*
 * Sends a new system ID for one base station to the hub through a ConnectorManagementProxy. The
 * constructor binds itself to the view and creates the proxy; if that fails, a message box is
 * shown and the proxy stays null. SystemID is the only validated value. It must lie within the
 * inclusive minimum and maximum from settings, which both CanSetSystemID and the IDataErrorInfo
 * indexer check. The caller must assign BasestationUID before the command runs, because it is sent
 * with the ID. Dispose unsubscribes the proxy if it exists.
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
	public class SetSystemIDViewModel : ViewModelBase, ISetSystemIDViewModel, IConnectorManagementEvents, IDisposable, IDataErrorInfo
	{
		/// <summary>
		/// Both bounds are read from settings once per instance, so later changes to the settings
		/// are not seen.
		/// </summary>
		private int minSystemId = Settings.Default.MinSystemId;
		private int maxSystemId = Settings.Default.MaxSystemId;
		private int _systemID;
		/// <summary>
		/// This stays 0 until assigned, and the request sends whatever value is held.
		/// </summary>
		private uint _basestationUID;
		private DelegateCommand<object> setSystemIDCommand;
		ConnectorManagementProxy _connectorManagementProxy;
		private ObservableCollection<HandsetViewModel> _handsets;




		#region constructor
		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="view"></param>
		public SetSystemIDViewModel(ISetSystemIDView view, IEventAggregator eventAggregator)
		{
			try
			{
				View = view;
				View.ViewModel = this;
				// If the proxy constructor throws, the error is shown in a message box and the
				// proxy field stays null, which keeps the command disabled.
				_connectorManagementProxy = new ConnectorManagementProxy(this, "ConnectorManagement");
				_eventAggregator = eventAggregator;
			}
			catch (System.ServiceModel.EndpointNotFoundException endPoint)
			{
				// Endpoint failures get a specific hub message, and all other exceptions fall
				// through to the generic box below.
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

		/// <summary>
		/// Assigning a proxy here changes the one SetSystemID uses and CanSetSystemID tests for
		/// null. The command is re-queried only when SystemID changes.
		/// </summary>
		public ConnectorManagementProxy ConnectorMgtProxy
		{
			get
			{
				return _connectorManagementProxy;
			}

			set
			{
				_connectorManagementProxy = value;
			}
		}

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

		public int SystemID
		{
			get
			{
				return _systemID;
			}
			set
			{
				_systemID = value;
				OnPropertyChanged("SystemID");
				// The command's state depends on the ID, so it is re-queried.
				if (setSystemIDCommand != null)
				{
					setSystemIDCommand.RaiseCanExecuteChanged();
				}
			}
		}

		public uint BasestationUID
		{
			get
			{
				return _basestationUID;
			}


			set
			{
				_basestationUID = value;
				// The command is not re-queried here, because CanSetSystemID does not read
				// BasestationUID.
				OnPropertyChanged("BasestationUID");
			}
		}
		#endregion

		#region Commands

		public ICommand SetSystemIDCommand
		{
			get
			{
				if (setSystemIDCommand == null)
				{
					// The command is created lazily on first access, and the SystemID setter
					// re-queries it only once it exists.
					setSystemIDCommand = new DelegateCommand<object>(this.SetSystemID, this.CanSetSystemID);
				}
				return setSystemIDCommand;
			}
		}
		#endregion

		#region IDataErrorInfo Members

		public string Error
		{
			// An empty string means no object-level error, and field checks go through the
			// indexer.
			get { return string.Empty; }
		}

		#endregion


		public ISetSystemIDView View { get; set; }
		private IEventAggregator _eventAggregator;

		#region Command handler
		private void SetSystemID(object param)
		{

			// The base station is chosen by BasestationUID, and SystemID is sent as the int held
			// at the time of execution.
			_connectorManagementProxy.RequestChangeSystemID(BasestationUID, SystemID);
		}

		private bool CanSetSystemID(object param)
		{
			// Both bounds are inclusive. With bounds of 10 and 20, the values 10 and 20 pass,
			// while 9 and 21 fail and disable the command.
			if (_connectorManagementProxy != null && SystemID >= minSystemId && SystemID <= maxSystemId)
				return true;
			return false;
		}
		# endregion


		#region IDataErrorInfo Members

		public string this[string columnName]
		{
			get
			{
				if (columnName == "SystemID")
				{
					// The message is formatted with the two bounds, not with the rejected value,
					// unlike the reindex check, which formats with the start index.
					if (SystemID >= minSystemId && SystemID <= maxSystemId)
						return null;
					else
						return string.Format(Resources.WarningSystemID, minSystemId , maxSystemId);
				}
				// Any property other than SystemID is reported as valid.
				return null;
			}
		}
		#endregion

		#region IAlarmEvents
		/// <summary>
		/// The event handler is left empty, so alarm mode changes do nothing here.
		/// </summary>
		public void AlarmModeChangedEvent(AlarmMode mode)
		{
		}
		#endregion

		#region IDisposable Members

		/// <summary>
		/// Unsubscribes the proxy from its topics, if construction got as far as creating it.
		/// </summary>
		public void Dispose()
		{
			if (_connectorManagementProxy != null)
				_connectorManagementProxy.UnsubscribeFromAllTopics();
		}

		#endregion


	}

}

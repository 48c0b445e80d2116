/*
 * Backs the handset manager screen. It connects to the connector hub through three service
 * proxies, keeps two lists of HandsetViewModel (handsets and base stations) in step with device
 * status callbacks, and exposes counts, status messages and menu commands to the views. Connecting
 * starts on a background task that checks the hub API version, subscribes to handset status and
 * alarm mode, and retries every ten seconds on failure. Proxy callbacks are marshaled to the
 * Dispatcher captured in the constructor, where the lists change under listLockObject and counts
 * and command states are refreshed. The _connected flag gates every command and makes the bound
 * getters return empty values while the hub is unreachable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using APIInterfaces;
using DeviceStatusAPIProxy;
using APIStatusProxy;
using ConnectorManagementAPIProxy;
using Talrelia.CALExtensions;
using Talrelia.MVVM;
using Talrelia.SystemManager.HandsetManager.Properties;
using Talrelia.SystemManager.HandsetManager.View;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using Microsoft.Practices.Composite.Regions;
using Microsoft.Practices.Unity;
using SubscriptionServices;

namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
	/// <summary>
	/// Implements the proxy callback interfaces itself, so the proxies built in the constructor
	/// call back into this instance.
	/// </summary>
	public class HandsetManagerViewModel : ViewModelBase, IHandsetManagerViewModel, IMenuModel, IDeviceStatusEvents, IConnectorManagementEvents, IDisposable, IAPIInterfaceStatusEvents
	{
		/// <summary>
		/// Passed as the subscriber name when subscribing to the handset status and alarm mode
		/// topics.
		/// </summary>
		private const string ThisModule = "HandsetManager";
		
		/// <summary>
		/// Captured in the constructor, so the object must be built on the UI thread; every proxy
		/// callback and UI refresh is posted through it.
		/// </summary>
		private Dispatcher _dispatcher;
		/// <summary>
		/// Gates every command's CanExecute and Execute and makes the bound getters return 0, null
		/// or empty while false. It is set true after a successful version check or reconnect and
		/// false on a proxy fault.
		/// </summary>
		private bool _connected;
		private bool _advancedViewShown;
		/// <summary>
		/// Shown through ErrorText only while disconnected.
		/// </summary>
		private string _errorMessage;
		private IRegionManager _regionManager;
		private IUnityContainer _container;
		private IEventAggregator _eventAggregator;
		
		private DeviceStatusProxy _handsetStatusProxy;
		private APIInterfaceStatusProxy _interfaceProxy;
		private ConnectorManagementProxy _connectorManagementProxy;
		
		private DelegateCommand<object> _purgeDisconnectedHandsetsCommand;
		
		private DelegateCommand<object> _cancelFindCommand;
		private DelegateCommand<object> _findAllHandsetsCommand;
		private DelegateCommand<object> _alarmsOffCommand;
		private DelegateCommand<object> _alarmsWhenOutOfRangeCommand;
		private DelegateCommand<object> _powerOffCommand;
		private DelegateCommand<object> _findHandsetByBuzzCommand;
		private DelegateCommand<object> _findHandsetByFlashCommand;
		private DelegateCommand<object> _findHandsetByFlashAndBuzzCommand;
		private DelegateCommand<object> _setSystemIDCommand;
		private DelegateCommand<object> _setRadioChannelCommand;
		private DelegateCommand<object> _reindexHandsetsCommand;

		private string _alarmsStatusMessage;
		private string _duplicatesStatusMessage;
		
		//base station section
		private int _totalBaseStationsCount;
		private int _connectedBaseStationsCount;
		private int _disconnectedBaseStationsCount;
		
		/// <summary>
		/// Guards _handsets and _baseStations in the batch update, full reload, purge and duplicate
		/// count paths.
		/// </summary>
		private object listLockObject = new object();
		
		/// <summary>
		/// Holds devices reported as base stations; both lists share the HandsetViewModel type and
		/// a device moves between them in UpdateHandset.
		/// </summary>
		private BetterObservableCollection<HandsetViewModel> _baseStations = new BetterObservableCollection<HandsetViewModel>();
		
		//handsets section
		private IdentificationMode _identificationMode;

		private int _totalHandsetsCount;
		private int _connectedHandsetsCount;
		private int _disconnectedHandsetsCount;
		
		/// <summary>
		/// Last alarm mode reported by the hub; the two alarm commands enable opposite to it, so
		/// only the switch to the other mode is offered.
		/// </summary>
		private AlarmMode _alarmMode;

		/// <summary>
		/// Holds every device not flagged as a base station, including those whose IsBaseStation is
		/// null.
		/// </summary>
		private BetterObservableCollection<HandsetViewModel> _handsets = new BetterObservableCollection<HandsetViewModel>();

		public HandsetManagerViewModel(IHandsetManagerView view,IEventAggregator eventAggregator, IRegionManager regionManager, IUnityContainer container)
		{
			_container = container;
			_regionManager = regionManager;
			_dispatcher = Dispatcher.CurrentDispatcher;

			// Shown until ConnectToHub succeeds, because ErrorText returns this message while
			// _connected is false.
			ErrorText = "Connecting to TALRELIA Connector Hub...";
			// Each command pairs an action with a CanExecute rule; the three selected-handset find
			// commands share CanFindHandset, and cancel shares the find-all rule, so both need a
			// connection and at least one handset.
			_alarmsWhenOutOfRangeCommand = new DelegateCommand<object>(AlarmWhenOutOfRange, CanArmAlarmsWhenOutOfRange);
			_alarmsOffCommand = new DelegateCommand<object>(AlarmsOff, CanSwitchAlarmsOff);
			_findHandsetByBuzzCommand = new DelegateCommand<object>(FindHandsetByBuzz, CanFindHandset);
			_findHandsetByFlashCommand = new DelegateCommand<object>(FindHandsetByFlash, CanFindHandset);
			_findHandsetByFlashAndBuzzCommand = new DelegateCommand<object>(FindHandsetByFlashAndBuzz, CanFindHandset);
			_findAllHandsetsCommand = new DelegateCommand<object>(FindAllHandsets, CanFindAllHandsets);
			_cancelFindCommand = new DelegateCommand<object>(CancelFind, CanFindAllHandsets);
			_setRadioChannelCommand = new DelegateCommand<object>(SetRadioChannel, CanSetRadioChannel);
			_setSystemIDCommand = new DelegateCommand<object>(SetSystemID, CanSetSystemID);
			_reindexHandsetsCommand = new DelegateCommand<object>(ReindexHandsets, CanReindexHandsets);
			_powerOffCommand = new DelegateCommand<object>(PowerOff, CanPowerOff);
			_purgeDisconnectedHandsetsCommand = new DelegateCommand<object>(PurgeDisconnectedHandsets, CanPurgeDisconnectedHandsets);
			
			View = view;
			// The four list views are resolved by name from the container and all bound to this
			// instance, so both view pairs read the same lists and selection state.
			HandsetsViewAdvanced = (IHandsetsView) _container.Resolve(typeof(IHandsetsView), "AdvancedHandsetView");
			HandsetsViewSimple = (IHandsetsView) _container.Resolve(typeof(IHandsetsView), "SimpleHandsetView");
			BaseStationsViewAdvanced = (IBaseStationsView) _container.Resolve(typeof(IBaseStationsView), "AdvancedBSView");
			BaseStationsViewSimple = (IBaseStationsView) _container.Resolve(typeof(IBaseStationsView), "SimpleBSView");
			View.ViewModel = this;
			HandsetsViewAdvanced.ViewModel = this;
			HandsetsViewSimple.ViewModel = this;
			BaseStationsViewAdvanced.ViewModel = this;
			BaseStationsViewSimple.ViewModel = this;
			// Each menu entry is a path of two or three resource strings and reuses a command
			// field, so menu enabling follows the same CanExecute rules as the buttons.
			MenuItems = new[] {new MenuComponent { Items = new[] { Resources.Commands, Resources.Alarms, Resources.TurnOnAlarms}, Command = _alarmsWhenOutOfRangeCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.Alarms, Resources.TurnOffAlarms}, Command = _alarmsOffCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.FindHandsets, Resources.BeepSelected}, Command = _findHandsetByBuzzCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.FindHandsets, Resources.FlashSelected}, Command = _findHandsetByFlashCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.FindHandsets, Resources.FlashAndBeepSelected}, Command = _findHandsetByFlashAndBuzzCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.FindHandsets, Resources.FlashAndBeepAll}, Command = _findAllHandsetsCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.FindHandsets, Resources.TurnOffFlashingandBeeping}, Command = _cancelFindCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.NetworkSettings, Resources.RadioChannel}, Command = _setRadioChannelCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.NetworkSettings, Resources.SystemId}, Command = _setSystemIDCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.NetworkSettings, Resources.IndexSequentially}, Command = _reindexHandsetsCommand },
				new MenuComponent { Items = new[] { Resources.Commands, Resources.PowerOffAll}, Command = _powerOffCommand }
				};
			// Each proxy takes this instance as its callback target, so status and alarm updates
			// arrive through the interface methods below.
			_interfaceProxy = new APIInterfaceStatusProxy(this, "APIStatus");
			_handsetStatusProxy = new DeviceStatusProxy(this, "DeviceStatus");
			_connectorManagementProxy = new ConnectorManagementProxy(this, "ConnectorManagement");
			// Fault and reconnect events flip _connected and refresh the UI; Dispose detaches both
			// handlers.
			_connectorManagementProxy.Faulted += ConnectorMgmtProxy_Faulted;
			_connectorManagementProxy.ServiceReconnected += ConnectorMgmtProxy_ServiceReconnected;
			// Connection runs off the UI thread so a slow or absent hub does not block
			// construction; ConnectToHub schedules its own retries.
			Task.Factory.StartNew(() => ConnectToHub());
			_eventAggregator = eventAggregator;
		}

		public IHandsetManagerView View { get; set; }

		public IHandsetsView HandsetsViewAdvanced { get; set; }
		public IHandsetsView HandsetsViewSimple { get; set; }

		public IBaseStationsView BaseStationsViewAdvanced { get; set; }
		public IBaseStationsView BaseStationsViewSimple { get; set; }

		public MenuComponent[] MenuItems { get; set; }

		/// <summary>
		/// The setter swaps the region views before notifying, so the newly active view is already
		/// in place when bindings update.
		/// </summary>
		public bool IsAdvancedView
		{
			get { return _advancedViewShown; }
			set
			{ 
				_advancedViewShown = value;
				SwitchViews();
				OnPropertyChanged("IsAdvancedView");
			}
		}
		
		/// <summary>
		/// The advanced view can be toggled only while connected.
		/// </summary>
		public bool IsAdvancedViewEnabled
		{
			get { return _connected; }
		}

		/// <summary>
		/// Returns empty while connected whatever is stored, so a message set through the setter
		/// only shows after a disconnect.
		/// </summary>
		public string ErrorText
		{
			get
			{
				return _connected ? string.Empty : _errorMessage;
			}
			set
			{
				_errorMessage = value;
				OnPropertyChanged("ErrorText");
			}
		}
		
		/// <summary>
		/// Like the other status getters, yields null while disconnected so the UI shows nothing
		/// instead of stale state.
		/// </summary>
		public string AlarmsStatusMessage
		{
			get
			{
				if (!_connected)
					return null;
				return _alarmsStatusMessage;
			}
			set
			{
				_alarmsStatusMessage = value;
				OnPropertyChanged("AlarmsStatusMessage");
				// Also raises the visibility property so any binding on it re-evaluates along with
				// the message.
				OnPropertyChanged("AlarmsStatusMessageVisible");
			}
		}
		
		public string DuplicatesStatusMessage
		{
			get
			{
				if (!_connected)
					return null;
				return _duplicatesStatusMessage;
			}
			set
			{
				_duplicatesStatusMessage = value;
				OnPropertyChanged("DuplicatesStatusMessage");
				OnPropertyChanged("DuplicatesStatusMessageVisible");
			}
		}
		
		/// <summary>
		/// Count getters read 0 while disconnected; the backing fields keep their last values until
		/// UpdateStatistics runs again.
		/// </summary>
		public int TotalBaseStationsCount
		{
			get
			{
				if (!_connected)
					return 0;
				return _totalBaseStationsCount;
			}
			set
			{
				_totalBaseStationsCount = value;
				OnPropertyChanged("TotalBaseStationsCount");
			}
		}
		
		public int ConnectedBaseStationsCount
		{
			get
			{
				if (!_connected)
					return 0;
				return _connectedBaseStationsCount;
			}
			set
			{
				_connectedBaseStationsCount = value;
				OnPropertyChanged("ConnectedBaseStationsCount");
			}
		}
		
		public int DisconnectedBaseStationsCount
		{
			get
			{
				if (!_connected)
					return 0;
				return _disconnectedBaseStationsCount;
			}
			set
			{
				_disconnectedBaseStationsCount = value;
				OnPropertyChanged("DisconnectedBaseStationsCount");
			}
		}
		
		/// <summary>
		/// Returns null while disconnected so bound lists show no rows; the underlying collection
		/// is kept and reused after reconnecting.
		/// </summary>
		public BetterObservableCollection<HandsetViewModel> BaseStations
		{
			get
			{
				if (!_connected)
					return null;
				return _baseStations;
			}
			set
			{
				_baseStations = value;
				OnPropertyChanged("BaseStations");
			}
		}


		public int TotalHandsetsCount
		{
			get
			{
				if (!_connected)
					return 0;
				return _totalHandsetsCount;
			}
			set
			{
				_totalHandsetsCount = value;
				OnPropertyChanged("TotalHandsetsCount");
			}
		}

		public int ConnectedHandsetsCount
		{
			get
			{
				if (!_connected)
					return 0;
				return _connectedHandsetsCount;
			}
			set
			{
				_connectedHandsetsCount = value;
				OnPropertyChanged("ConnectedHandsetsCount");
			}
		}
		
		public int DisconnectedHandsetsCount
		{
			get 
			{
				if (!_connected)
					return 0;
				return _disconnectedHandsetsCount;
			}
			set
			{
				_disconnectedHandsetsCount = value;
				OnPropertyChanged("DisconnectedHandsetsCount");
			}
		}
		
		public BetterObservableCollection<HandsetViewModel> Handsets
		{
			get
			{
				if (!_connected)
					return null;
				return _handsets;
			}
			set
			{
				_handsets = value;
				OnPropertyChanged("Handsets");
			}
		}
		
		public IdentificationMode IdentificationMode
		{
			get
			{
				return _identificationMode;
			}
			set
			{
				_identificationMode = value;
				OnPropertyChanged("IdentificationMode");
			}
		}
		
		public ICommand FindAllHandsetsCommand
		{
			get
			{
				return _findAllHandsetsCommand;
			}
			// Each command setter casts the assigned ICommand to DelegateCommand<object>; any
			// other ICommand type throws InvalidCastException.
			set
			{
				_findAllHandsetsCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand AlarmsOffCommand
		{
			get
			{
				return _alarmsOffCommand;
			}
			set
			{
				_alarmsOffCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand AlarmsWhenOutOfRangeCommand
		{
			get
			{
				return _alarmsWhenOutOfRangeCommand;
			}
			set
			{
				_alarmsWhenOutOfRangeCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand CancelFindCommand
		{
			get
			{
				return _cancelFindCommand;
			}
			set
			{
				_cancelFindCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand FindHandsetByBuzzCommand
		{
			get
			{
				return _findHandsetByBuzzCommand;
			}
			set
			{
				_findHandsetByBuzzCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand FindHandsetByFlashCommand
		{
			get
			{
				return _findHandsetByFlashCommand;
			}
			set
			{
				_findHandsetByFlashCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand FindHandsetByFlashAndBuzzCommand
		{
			get
			{
				return _findHandsetByFlashAndBuzzCommand;
			}
			set
			{
				_findHandsetByFlashAndBuzzCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand PurgeDisconnectedHandsetsCommand
		{
			get
			{
				return _purgeDisconnectedHandsetsCommand;
			}
			set
			{
				_purgeDisconnectedHandsetsCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand PowerOffCommand
		{
			get
			{
				return _powerOffCommand;
			}
			set
			{
				_powerOffCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand SetSystemIDCommand
		{
			get
			{
				return _setSystemIDCommand;
			}
			set
			{
				_setSystemIDCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand SetRadioChannelCommand
		{
			get
			{
				return _setRadioChannelCommand;
			}
			set
			{
				_setRadioChannelCommand = (DelegateCommand < object >) value;
			}
		}
		
		public ICommand ReindexHandsetsCommand
		{
			get
			{
				return _reindexHandsetsCommand;
			}
			set
			{
				_reindexHandsetsCommand = (DelegateCommand < object >) value;
			}
		}
		
		private Visibility DuplicatesStatusMessageVisible
		{
			get
			{
				// A disconnected getter returns null, which differs from string.Empty and so
				// counts as Visible; only an explicit empty message collapses it, e.g. connected
				// with no duplicates gives Collapsed.
				if (DuplicatesStatusMessage != string.Empty)
					return Visibility.Visible;
				else
					return Visibility.Collapsed;
			}
		}
		
		private Visibility AlarmsStatusMessageVisible
		{
			get
			{
				// Visible in every state, whatever the message.
				return Visibility.Visible;
			}
		}

		/// <summary>
		/// Clearing the other list's selection keeps only one list selected at a time, since the
		/// find commands read handset IsSelected and the network settings read base station
		/// IsSelected.
		/// </summary>
		public void BaseStationsGotFocus()
		{
			HandsetsViewAdvanced.DeselectAll();
			HandsetsViewSimple.DeselectAll();
		}
		
		public void HandsetsGotFocus()
		{
			BaseStationsViewAdvanced.DeselectAll();
			BaseStationsViewSimple.DeselectAll();
		}


		/// <summary>
		/// Called by the device status proxy; the work is posted to the dispatcher so the
		/// collections bound to the views change only on the UI thread.
		/// </summary>
		public void ConnectedDeviceStatusListUpdate(List<DeviceStatus> addedDevices, List<DeviceStatus> removedDevices, List<DeviceStatus> changedDevices)
		{
			Action d = delegate
				{

					// Added, removed and changed devices are applied in that order under the list
					// lock. A removed device stays as a disconnected row; only
					// PurgeDisconnectedHandsets deletes it.
					lock (listLockObject)
					{
						foreach (DeviceStatus device in addedDevices)
						{
							UpdateHandset(device);
						}
						foreach (DeviceStatus device in removedDevices)
						{
							DisconnectHandset(device);
						}
						foreach (DeviceStatus device in changedDevices)
						{
							UpdateHandset(device);
						}
					}
					// These refreshes run after the lock is released; UpdateDuplicatesStatusString
					// takes the lock again itself.
					UpdateView();
					UpdateButtons();
					UpdateDuplicatesStatusString();
				};

			_dispatcher.BeginInvoke(d);
		}

		public void HubDeviceStatusListUpdate(List<HubDeviceStatus> addedHubDevices, List<HubDeviceStatus> removedHubDevices, List<HubDeviceStatus> changedHubDevices)
		{
		}

		public void Dispose()
		{
			// Releases the device status and AlarmMode subscriptions taken in ConnectToHub, and
			// the proxy's handlers, so the hub no longer calls back into this object.
			if (_handsetStatusProxy != null)
			{
				_handsetStatusProxy.UnsubscribeFromAllTopics();
			}
			if (_connectorManagementProxy != null)
			{
				_connectorManagementProxy.Faulted -= ConnectorMgmtProxy_Faulted;
				_connectorManagementProxy.ServiceReconnected -= ConnectorMgmtProxy_ServiceReconnected;
				_connectorManagementProxy.UnsubscribeFromAllTopics();
			}
		}

		/// <summary>
		/// Mirrors the view's selection into each row's IsSelected, which the find and network
		/// settings commands read. Items are cast to HandsetViewModel, so the lists must hold only
		/// that type.
		/// </summary>
		public void SelectedItemsChanged(System.Collections.IList addedItems, System.Collections.IList removedItems)
		{
			foreach (var item in addedItems)
			{
				var baseStation = (HandsetViewModel) item;
				baseStation.IsSelected = true;
			}
			
			foreach (var item in removedItems)
			{
				var handsetStation = (HandsetViewModel) item;
				handsetStation.IsSelected = false;
			}
			
			// Only the selection-dependent commands are re-queried here.
			_setRadioChannelCommand.RaiseCanExecuteChanged();
			_setSystemIDCommand.RaiseCanExecuteChanged();
			_findHandsetByBuzzCommand.RaiseCanExecuteChanged();
			_findHandsetByFlashCommand.RaiseCanExecuteChanged();
			_findHandsetByFlashAndBuzzCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Alarm mode pushes from the hub are applied on the UI thread.
		/// </summary>
		public void AlarmModeChangedEvent(AlarmMode mode)
		{
			Action d = delegate
				{
					UpdateAlarmMode(mode);
				};
			_dispatcher.BeginInvoke(d);
		}
		
		public void LicenseStateChanged()
		{
		}
		
		/// <summary>
		/// Records the mode and sets the status text for Off and WhenOutOfRange; any other mode
		/// keeps the previous message. Both alarm commands are re-queried because their CanExecute
		/// reads _alarmMode.
		/// </summary>
		private void UpdateAlarmMode(AlarmMode mode)
		{
			_alarmMode = mode;
			switch (mode)
			{
				case AlarmMode.Off:
					AlarmsStatusMessage=Resources.AlarmsOff;
					break;
				case AlarmMode.WhenOutOfRange:
					AlarmsStatusMessage=Resources.AlarmsOn;
					break;
			}
			_alarmsOffCommand.RaiseCanExecuteChanged();
			_alarmsWhenOutOfRangeCommand.RaiseCanExecuteChanged();
		}

		private void UpdateDuplicatesStatusString()
		{
			lock (listLockObject)
			{
				// A duplicate needs at least two flagged rows: two handsets both reporting
				// DuplicateIndex true give a count of 2 and the message, while one flagged row, or
				// rows with null DuplicateIndex, give an empty message.
				if (_handsets.Count(hs => hs.DuplicateIndex != null && hs.DuplicateIndex.Value) > 1)
				{
					DuplicatesStatusMessage = Resources.DuplcatesExist;
				}
				else
				{
					DuplicatesStatusMessage = string.Empty;
				}
			}			
		}

		/// <summary>
		/// Runs on a pool thread. On success it subscribes to handset status and alarm mode, marks
		/// the view model connected, and posts default sorting and a full reload to the dispatcher.
		/// </summary>
		private void ConnectToHub()
		{
			try
			{
				Version version = _interfaceProxy.GetAPIVersion();
				// Only major version 1 is accepted; any other version leaves _connected false and
				// sets the reinstall message, without retrying.
				if (version.Major == 1)
				{
					_handsetStatusProxy.Subscribe(DeviceStatusSubscriptionTopics.HandsetStatus, ThisModule);
					_connectorManagementProxy.Subscribe(ConnectorManagementSubscriptionTopics.AlarmMode, ThisModule);
					_connected = true;
					ErrorText = string.Empty;
					// Alarm mode is fetched once here; later changes arrive through
					// AlarmModeChangedEvent.
					UpdateAlarmMode(_connectorManagementProxy.GetAlarmMode());
					Action d = delegate
						{
							HandsetsViewAdvanced.SetDefaultSort();
							HandsetsViewSimple.SetDefaultSort();
							BaseStationsViewAdvanced.SetDefaultSort();
							BaseStationsViewSimple.SetDefaultSort();

						};
					_dispatcher.BeginInvoke(d);
				}
				else
				{
					ErrorText = "This program can only run against version 1 of TALRELIA Hub. Please reinstall.";
				}
				// Runs on both branches, so a version mismatch still refreshes the UI into its
				// disconnected state.
				UpdateUI();
				_setRadioChannelCommand.RaiseCanExecuteChanged();
				_setSystemIDCommand.RaiseCanExecuteChanged();
				_reindexHandsetsCommand.RaiseCanExecuteChanged();
			}
			catch
			{
				//couldn't connect or no hub service found, so retry later
				ErrorText = "Cannot connect to TALRELIA Connector Hub. Retrying...";
				// Each failure schedules one new attempt after ten seconds, so retries continue
				// until a call succeeds; the exception itself is discarded.
				Task.Factory.StartNew(() =>
					{
						Thread.Sleep(10000);
						ConnectToHub();
					});
			}

		}

		/// <summary>
		/// Clearing _connected makes the getters go empty and the commands disabled once UpdateUI
		/// posts the refresh.
		/// </summary>
		private void ConnectorMgmtProxy_Faulted(object sender, EventArgs e)
		{
			_connected = false;
			ErrorText = "Connection broken to TALRELIA Connector Hub";
			UpdateUI();
		}

		/// <summary>
		/// On reconnect the alarm mode and the full device list are reloaded instead of replaying
		/// missed updates.
		/// </summary>
		private void ConnectorMgmtProxy_ServiceReconnected(object sender, EventArgs e)
		{
			_connected = true;
			ErrorText = string.Empty;
			UpdateAlarmMode(_connectorManagementProxy.GetAlarmMode());
			UpdateUI();
		}

		/// <summary>
		/// Full resync: reloads every device from the hub, then refreshes bindings and command
		/// states, all on the UI thread.
		/// </summary>
		private void UpdateUI()
		{
			Action d =
				delegate
					{
						GetAllHandsets();
						UpdateView();
						UpdateButtons();
					};
			_dispatcher.BeginInvoke(d);
		}

		private void DumpHandsets()
		{
		}

		/// <summary>
		/// Re-raises the list and view-state properties so bindings pick up the _connected gating,
		/// then recomputes the counts.
		/// </summary>
		private void UpdateView()
		{
			DumpHandsets();
			OnPropertyChanged("Handsets");
			OnPropertyChanged("BaseStations");
			OnPropertyChanged("IsAdvancedView");
			OnPropertyChanged("IsAdvancedViewEnabled");
			UpdateStatistics();
		}

		private void UpdateButtons()
		{
			_purgeDisconnectedHandsetsCommand.RaiseCanExecuteChanged();
			_findAllHandsetsCommand.RaiseCanExecuteChanged();
			_alarmsOffCommand.RaiseCanExecuteChanged();
			_alarmsWhenOutOfRangeCommand.RaiseCanExecuteChanged();
			_powerOffCommand.RaiseCanExecuteChanged();
			_findHandsetByBuzzCommand.RaiseCanExecuteChanged();
			_findHandsetByFlashCommand.RaiseCanExecuteChanged();
			_findHandsetByFlashAndBuzzCommand.RaiseCanExecuteChanged();
			_cancelFindCommand.RaiseCanExecuteChanged();
			_reindexHandsetsCommand.RaiseCanExecuteChanged();
			_setRadioChannelCommand.RaiseCanExecuteChanged();
			_setSystemIDCommand.RaiseCanExecuteChanged();
		}

		/// <summary>
		/// Disconnected counts are derived, e.g. 5 base stations with 3 connected gives 2. Reads go
		/// through the getters, so while disconnected every count comes out 0.
		/// </summary>
		private void UpdateStatistics()
		{
			TotalBaseStationsCount = _baseStations.Count;
			TotalHandsetsCount = _handsets.Count;
			ConnectedBaseStationsCount = GetConnectedCount(_baseStations);
			ConnectedHandsetsCount = GetConnectedCount(_handsets);
			DisconnectedBaseStationsCount = TotalBaseStationsCount - ConnectedBaseStationsCount;
			DisconnectedHandsetsCount = TotalHandsetsCount - ConnectedHandsetsCount;
		}

		/// <summary>
		/// Counts rows whose Connected is true; rows blanked by DisconnectHandset stay in the list
		/// but are excluded here.
		/// </summary>
		private int GetConnectedCount(BetterObservableCollection<HandsetViewModel> handsets)
		{
			var connected = from h in handsets
			                where h.Connected
			                select h;
			return connected.Count();        
		}

		private bool CanSwitchAlarmsOn(object param)
		{
			return _connected && _baseStations.Count > 0;
		}

		/// <summary>
		/// Off is offered only while alarms are armed, and only if at least one base station
		/// exists.
		/// </summary>
		private bool CanSwitchAlarmsOff(object param)
		{
			return _connected && _baseStations.Count > 0 && _alarmMode == AlarmMode.WhenOutOfRange;
		}

		private bool CanArmAlarmsWhenOutOfRange(object param)
		{
			return _connected && _baseStations.Count > 0 && _alarmMode == AlarmMode.Off;
		}

		/// <summary>
		/// Sends a single request with id 0, unlike the find methods below, which send one request
		/// per selected handset.
		/// </summary>
		private void FindAllHandsets(object param)
		{
			if (_connected)
				_connectorManagementProxy.RequestIdentificationMode(0, IdentificationMode.FlashingAndBeeping);
		}

		private void AlarmsOff(object param)
		{
			if (_connected)
				_connectorManagementProxy.RequestAlarmMode(AlarmMode.Off);
		}

		private void AlarmWhenOutOfRange(object param)
		{
			if (_connected)
				_connectorManagementProxy.RequestAlarmMode(AlarmMode.WhenOutOfRange);
		}	
		
		private void CancelFind(object param)
		{
			if (_connected)
			{
				_connectorManagementProxy.RequestIdentificationMode(0, IdentificationMode.Off);
			}
		}
		
		/// <summary>
		/// Sends one request per selected handset, using its HandsetId cast to an unsigned id;
		/// unselected rows are skipped.
		/// </summary>
		private void FindHandsetByBuzz(object param)
		{
			if (_connected)
			{
				foreach (var hs in _handsets)
				{
					if (hs.IsSelected)
						_connectorManagementProxy.RequestIdentificationMode((uint)hs.HandsetId, IdentificationMode.Beeping);
				}
			}
		}
		
		private void FindHandsetByFlash(object param)
		{
			if (_connected)
			{
				foreach (var hs in _handsets)
				{
					if (hs.IsSelected)
						_connectorManagementProxy.RequestIdentificationMode((uint)hs.HandsetId, IdentificationMode.Flashing);
				}
			}
		}
		
		private void FindHandsetByFlashAndBuzz(object param)
		{
			if (_connected)
			{
				foreach (var hs in _handsets)
				{
					if (hs.IsSelected)
						_connectorManagementProxy.RequestIdentificationMode((uint)hs.HandsetId, IdentificationMode.FlashingAndBeeping);
				}
			}
		}
		
		/// <summary>
		/// Opens the system ID dialog for one base station: the first selected one, or the only one
		/// when none is selected. If none qualifies or its SystemId is unknown, no dialog is shown.
		/// </summary>
		private void SetSystemID(object param)
		{
			if (_connected)
			{
				var win = new SetSystemIDView();
				var vm = new SetSystemIDViewModel(win, _eventAggregator);
				vm.ConnectorMgtProxy = _connectorManagementProxy;
				vm.Handsets = _handsets;
				HandsetViewModel bs = null;

				// Example: with one base station and no selection, bs is that station; with two
				// and none selected, bs stays null.
				if (_baseStations.Count(c => c.IsSelected) == 0)
				{
					if (_baseStations.Count == 1)
						bs = _baseStations[0];
				}
				else
					bs = _baseStations.First(c => c.IsSelected);

				if (bs != null)
				{
					if (bs.SystemId != null)
					{
						vm.SystemID = (int) bs.SystemId;
						vm.BasestationUID = (uint)bs.HandsetId;
					
						win.DataContext = vm;
						win.ShowDialog();
						// DialogResult is a nullable bool, so only an explicit true shows the
						// confirmation.
						if (win.DialogResult == true)
						{
							MessageBox.Show(Resources.SysIdRequestSent);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Chooses its target like SetSystemID, but needs a known RadioChannel instead of a
		/// SystemId.
		/// </summary>
		private void SetRadioChannel(object param)
		{
			if (_connected)
			{
				var win = new SetRadioChannelView();
				var vm = new SetRadioChannelViewModel(win, _eventAggregator);
				vm.Handsets = _handsets;
				HandsetViewModel bs = null;

				if (_baseStations.Count(c => c.IsSelected) == 0)
				{
					if (_baseStations.Count == 1)
						bs = _baseStations[0];
				}
				else
					bs = _baseStations.First(c => c.IsSelected);

				if (bs != null)
				{
					if (bs.RadioChannel != null)
					{
						vm.RadioChannel = (int) bs.RadioChannel;
						vm.BasestationUID = (uint) bs.HandsetId;

						win.DataContext = vm;
						win.ShowDialog();
						if (win.DialogResult == true)
						{
							MessageBox.Show(Resources.SetRadioChannelRequestSent);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Offers the full handset list to the dialog, with indexing starting at 1.
		/// </summary>
		private void ReindexHandsets(object param)
		{
			if (_connected)
			{
				var win = new ReindexHandsetsView();
				var vm = new ReindexHandsetsViewModel(win, _eventAggregator);
				vm.Handsets = _handsets;
				vm.StartIndex = 1;
				win.DataContext = vm;
				win.ShowDialog();
				if (win.DialogResult == true)
				{
					MessageBox.Show(Resources.ReIndexRequestSent);
				}
			}
		}
		
		/// <summary>
		/// Network settings need exactly one base station; with two or more, SetSystemID and
		/// SetRadioChannel stay disabled even if one is selected.
		/// </summary>
		private bool CanSetSystemID(object param)
		{
			return _connected && _baseStations.Count == 1;
		}
		
		private bool CanSetRadioChannel(object param)
		{
			return _connected && _baseStations.Count == 1;
		}
		
		private bool CanReindexHandsets(object param)
		{
			return _connected && _baseStations.Count > 0;
		}
		
		/// <summary>
		/// Enabled while connected and at least one handset row is selected.
		/// </summary>
		private bool CanFindHandset(object param)
		{
			if (_connected)
				return _handsets.Count(c => c.IsSelected) > 0;
			return false;
		}

		private bool CanFindAllHandsets(object param)
		{
			return _connected && _handsets.Count > 0;
		}
		
		private bool CanPowerOff(object param)
		{
			return _connected && _baseStations.Count > 0;
		}

		/// <summary>
		/// Asks for Yes/No confirmation before the single power-off request; No, or closing the
		/// box, sends nothing.
		/// </summary>
		private void PowerOff(object param)
		{
			if (_connected)
			{
				if (MessageBox.Show(Resources.ConfirmPowerOff, Resources.HandsetManager, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
				{
					_connectorManagementProxy.RequestPowerOff();
				}
			}
		}
		
		private bool CanPurgeDisconnectedHandsets(object param)
		{
			return _connected && _baseStations.Count > 0;
		}

		/// <summary>
		/// Drops rows whose Connected is false from both lists, then refreshes counts and command
		/// states.
		/// </summary>
		private void PurgeDisconnectedHandsets(object param)
		{
			if (_connected)
			{
				_handsets.BeginEdit();
				_baseStations.BeginEdit();
				PurgeHandsets(_handsets);
				PurgeHandsets(_baseStations);
				_handsets.EndEdit();
				_baseStations.EndEdit();
				UpdateView();
				UpdateStatistics();
				UpdateButtons();
			}
		}

		/// <summary>
		/// Swaps the simple and advanced view pairs in the two named regions, deselecting the
		/// outgoing pair first, as the focus handlers do.
		/// </summary>
		private void SwitchViews()
		{
			IRegion handsetsRegion = _regionManager.Regions["HandsetsRegion"];
			IRegion baseStationsRegion = _regionManager.Regions["BaseStationsRegion"];
			if (_advancedViewShown)
			{
				HandsetsViewSimple.DeselectAll();
				BaseStationsViewSimple.DeselectAll();
				handsetsRegion.Deactivate(HandsetsViewSimple);
				handsetsRegion.Activate(HandsetsViewAdvanced);
				baseStationsRegion.Deactivate(BaseStationsViewSimple);
				baseStationsRegion.Activate(BaseStationsViewAdvanced);
			}
			else
			{
				HandsetsViewAdvanced.DeselectAll();
				BaseStationsViewAdvanced.DeselectAll();
				handsetsRegion.Deactivate(HandsetsViewAdvanced);
				handsetsRegion.Activate(HandsetsViewSimple);
				baseStationsRegion.Deactivate(BaseStationsViewAdvanced);
				baseStationsRegion.Activate(BaseStationsViewSimple);
			}
		}

		private void PurgeHandsets(BetterObservableCollection<HandsetViewModel> list)
		{
			if (_connected)
			{
				// The disconnected rows are copied to removeList before removal, because removing
				// items while enumerating the deferred query over the same list would invalidate
				// the enumerator.
				var disconnectedList = from h in list
				                       where !h.Connected
				                       select h;

				List<HandsetViewModel> removeList = new List<HandsetViewModel>();
				foreach (HandsetViewModel hs in disconnectedList)
				{
					removeList.Add(hs);
				}
				lock (listLockObject)
				{
					foreach (HandsetViewModel handset in removeList)
					{
						// Removal is by object, after confirming that a row with the same
						// HandsetId is present.
						var found = FindHandset(list, handset);
						if (found != -1)
							list.Remove(handset);
					}
				}
			}
		}

		/////////////////////////////////////////////////////////////////////////////
		////////////////// view-model stuff
		/////////////////////////////////////////////////////////////////////////////



		private void GetAllHandsets()
		{
			// Skips the reload while disconnected, leaving the lists as they were.
			if (_connected)
			{
				// The status list is fetched before taking the lock; then both lists are cleared
				// and rebuilt through UpdateHandset, which sorts each device into the right list.
				List<DeviceStatus> hArr = _handsetStatusProxy.GetDeviceStatusList();
				lock (listLockObject)
				{
					_handsets.BeginEdit();
					_baseStations.BeginEdit();
					_handsets.Clear();
					_baseStations.Clear();
					foreach (DeviceStatus device in hArr)
					{
						UpdateHandset(device);
					}
					_handsets.EndEdit();
					_baseStations.EndEdit();
				}
			}
			
		}

		/// <summary>
		/// Builds a fresh row from a status report. UpdateHandset copies it into a bound row, while
		/// DisconnectHandset inserts it directly after blanking it.
		/// </summary>
		private HandsetViewModel MakeHandsetFromDeviceStatus(DeviceStatus device)
		{
			var h = new HandsetViewModel();
			h.CurrentmA = device.CurrentmA;
			h.BatteryRemainingCapacitymAh = device.BatteryRemainingCapacitymAh;
			h.BatteryTotalCapacitymAh = device.BatteryTotalCapacitymAh; 
			
			// Percentage of capacity, with 0 when the total is 0 to avoid dividing by zero, e.g.
			// 450 of 900 mAh gives 50.
			h.BatteryLevel = h.BatteryTotalCapacitymAh == 0 ? 0 : (100 * h.BatteryRemainingCapacitymAh)/h.BatteryTotalCapacitymAh;
			h.Connected = true;
			h.ConfigVersion = device.ConfigName;
			h.FirmwareVersion = device.FirmwareVersion == null ? null : device.FirmwareVersion.ToString();
			// The UID must parse as a decimal int, since int.Parse throws otherwise; this value is
			// the key FindHandset matches on.
			h.HandsetId = int.Parse(device.UID);
			h.HandsetIndex = (int?)device.Index;
			h.SignalStrength = device.SignalLevel;
			h.RadioChannel = (int?)device.Channel;
			h.SystemId = (int?)device.SystemId;
			h.SmartcardPresent = device.IsSmartCardInserted;
			h.InUse = device.IsInUse;
			h.DuplicateIndex = device.DuplicateIndex;
			h.IsCharging = device.IsCharging;
			return h;
		}

		/// <summary>
		/// Clears every measured field and marks the row disconnected, keeping HandsetId and
		/// DuplicateIndex so the row can still be matched.
		/// </summary>
		private void MakeDisconnectedHandset(HandsetViewModel h)
		{
			h.Connected = false;
			h.CurrentmA = null;
			h.BatteryRemainingCapacitymAh = null;
			h.BatteryTotalCapacitymAh = null;
			h.BatteryLevel = null;
			h.ConfigVersion = null;
			h.FirmwareVersion = null;
			h.HandsetIndex = null;
			h.SignalStrength = null;
			h.RadioChannel = null;
			h.SystemId = null;
			h.SmartcardPresent = null;
			h.InUse = null;
			h.IsCharging = null;
		}

		/// <summary>
		/// Linear search by HandsetId; returns the first matching index, or -1 when there is none.
		/// </summary>
		private int FindHandset(BetterObservableCollection<HandsetViewModel> list, HandsetViewModel h)
		{
			int index = -1;
			for (int i = 0; i < list.Count; i++)
				if (list[i].HandsetId == h.HandsetId)
				{
					index = i;
					break;
				}
			return index;
		}

		/// <summary>
		/// Blanks a row built from the report and replaces the entry with the same HandsetId in the
		/// list chosen by IsBaseStation. A device that is not already listed is ignored.
		/// </summary>
		private void DisconnectHandset(DeviceStatus device)
		{
			var h = MakeHandsetFromDeviceStatus(device);

			var list = GetObservableCollection(device);
			list.BeginEdit();
			var index = FindHandset(list, h);
			if (index != -1)
			{
				MakeDisconnectedHandset(h);
				list[index] = h;
			}
			list.EndEdit();
			DumpHandsets();

		}

		/// <summary>
		/// Inserts or updates a row, moving it between the lists when its base-station flag
		/// changes.
		/// </summary>
		private void UpdateHandset(DeviceStatus device)
		{
			var h = MakeHandsetFromDeviceStatus(device);

			// Both indexes are found before any removal; removing from one list does not shift
			// positions in the other, so the index used below stays valid.
			var bsIndex = FindHandset(_baseStations, h);
			var handsetIndex = FindHandset(_handsets, h);
			_handsets.BeginEdit();
			_baseStations.BeginEdit();
			// Example: a device at handset index 3 now reported as a base station is removed from
			// _handsets, and with bsIndex -1 it is added as a new base station row. A null
			// IsBaseStation removes nothing and is treated as a handset.
			if (device.IsBaseStation!=null && device.IsBaseStation.Value && handsetIndex > -1)
			{
				_handsets.RemoveAt(handsetIndex);
			}
			if (device.IsBaseStation != null && !device.IsBaseStation.Value && bsIndex > -1)
			{
				_baseStations.RemoveAt(bsIndex);
			}
			var list = GetObservableCollection(device);
			var updateIndex = device.IsBaseStation != null && device.IsBaseStation.Value ? bsIndex : handsetIndex;
			// Existing rows are updated in place with SetFrom, so the object bound to the view
			// stays the same; new devices get a fresh HandsetViewModel.
			if (updateIndex != -1)
				list[updateIndex].SetFrom(h);
			else
			{
				var hs = new HandsetViewModel();
				hs.SetFrom(h);
				list.Add(hs);
			}
			_handsets.EndEdit();
			_baseStations.EndEdit();
		}

		/// <summary>
		/// A null or false IsBaseStation maps to _handsets, and true maps to _baseStations.
		/// </summary>
		private BetterObservableCollection<HandsetViewModel> GetObservableCollection(DeviceStatus device)
		{
			if (device.IsBaseStation == null || !device.IsBaseStation.Value)
				return _handsets;
			else
				return _baseStations;
		}
	}
}

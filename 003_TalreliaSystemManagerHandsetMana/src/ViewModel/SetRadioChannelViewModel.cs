/*
 * Drives a dialog that asks the connector management service to move a base station to another
 * radio channel. The constructor binds itself to the view and creates a ConnectorManagementProxy,
 * passing itself as the IConnectorManagementEvents implementation. SetRadioChannelCommand sends
 * BasestationUID and RadioChannel through the proxy. The command is enabled only when the proxy
 * exists and the channel lies in the configured range, which the IDataErrorInfo indexer also
 * reports as a validation message. Dispose unsubscribes the proxy from all topics.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using APIInterfaces;
using ConnectorManagementAPIProxy;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Composite.Presentation.Commands;
using SubscriptionServices;
using Talrelia.SystemManager.HandsetManager.Properties;
using Talrelia.SystemManager.HandsetManager.View;


namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    public class SetRadioChannelViewModel : Talrelia.MVVM.ViewModelBase, ISetRadioChannelViewModel, IConnectorManagementEvents, IDisposable, IDataErrorInfo
    {
        /// <summary>
        /// Starts at 1, which is valid only when 1 lies within the configured minimum and maximum.
        /// </summary>
        private Int32 _radioChannel = 1;
        private UInt32 _basestationUID;
        private DelegateCommand<object> setRadioChannelCommand;

        private ConnectorManagementProxy _connectorManagementProxy;
        private ObservableCollection<HandsetViewModel> _handsets;

        private IEventAggregator _eventAggregator;

        /// <summary>
        /// The range limits are read once from application settings when the instance is created;
        /// both ends are inclusive.
        /// </summary>
        private int minRadioChannel = Talrelia.SystemManager.HandsetManager.Properties.Settings.Default.MinRadioChannel;
        private int maxRadioChannel = Talrelia.SystemManager.HandsetManager.Properties.Settings.Default.MaxRadioChannel;


        public SetRadioChannelViewModel(ISetRadioChannelView view, IEventAggregator eventAggregator)
        {
            // If the proxy constructor throws, the error is shown in a message box and the
            // constructor still completes, leaving the proxy and event aggregator null;
            // CanSetRadioChannel and Dispose check for the null proxy.
            try
            {
                View = view;
                View.ViewModel = this;

                _connectorManagementProxy = new ConnectorManagementProxy(this, "ConnectorManagement");

                // Store Event Aggregator
                _eventAggregator = eventAggregator;

            }
            catch (System.ServiceModel.EndpointNotFoundException err)
            {
                System.Windows.MessageBox.Show("The TALRELIA Hub service cannot be found." + Environment.NewLine + Environment.NewLine +
                    err.Message, Resources.HandsetManager, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            catch (System.Exception err)
            {
                System.Windows.MessageBox.Show("Exception : " + err.Message);
            }
        }


        #region "SetRadioChannelViewModel - Properties"

        public ObservableCollection<HandsetViewModel> Handsets {
            get { return _handsets; }
            // This setter raises no change notification, unlike the other properties here.
            set { _handsets = value; }
        }

        public UInt32 BasestationUID {
            get {return _basestationUID;}
            set { _basestationUID = value; 
                    OnPropertyChanged("BasestationUID");
                }
        }

        public Int32 RadioChannel {
            get {return _radioChannel;}
            set { _radioChannel = value;
                    OnPropertyChanged("RadioChannel");
                    // The command's state depends on the channel, so it is re-queried.
                    if (setRadioChannelCommand != null)
                        setRadioChannelCommand.RaiseCanExecuteChanged();}
        }

        /// <summary>
        /// Set in the constructor, which also points the view's ViewModel back at this instance.
        /// </summary>
        public ISetRadioChannelView View { get; set; }

    #endregion

    #region "IViewEntryModel - Commands"

        public ICommand SetRadioChannelCommand {
            // The command is created on first read, so RadioChannel changes before then have no
            // command to re-query.
            get {   if (setRadioChannelCommand == null)
                        setRadioChannelCommand = new DelegateCommand<object>(SetRadioChannel, CanSetRadioChannel);
                    return setRadioChannelCommand; 
                }
        }
    #endregion

        public void AlarmModeChangedEvent(AlarmMode mode)
        {
            //Dummy function
        }

        public string Error
        {
            // An empty string reports no object-level error; only the indexer validates.
            get { return string.Empty; }
        }

        public string this[string columnName]
        {
            get
            {
                if (columnName == "RadioChannel")
                {

                    // With a range of 1 to 16, for example, 16 passes, and 17 returns the warning
                    // formatted with both limits.
                    if ((RadioChannel >= minRadioChannel) && (RadioChannel <= maxRadioChannel))
                    {
                        return null;
                    }
                    else
                    {
                        return String.Format(Resources.WarningRadioChannel, minRadioChannel, maxRadioChannel);
                    }
                }

                return null; // Return no error
            }
        }

    #region "Allow the Operator to set the Radio channel for a group of handsets"

        /// <summary>
        /// The cast is needed because UnsubscribeFromAllTopics is reached through the proxy's base
        /// type. There is nothing to release when the proxy was never created.
        /// </summary>
        public void Dispose()
        {
            if (_connectorManagementProxy != null)
                ((SubscriptionServiceProxyBase<IConnectorManagementSubscriptionService, IConnectorManagementEvents>)_connectorManagementProxy).UnsubscribeFromAllTopics();
        }

        private void SetRadioChannel(object param)
        {
            // This relies on CanSetRadioChannel to keep the command disabled when there is no
            // proxy; the call itself does not check for null.
            _connectorManagementProxy.RequestChangeRadioChannel(BasestationUID, RadioChannel);
        }

        private Boolean CanSetRadioChannel(object param)
        {

            // This is the same inclusive range as the validation indexer, and the two checks must
            // be kept in step. Without a proxy the hub was not reached, so nothing can be sent.
            if (_connectorManagementProxy != null && (RadioChannel >= minRadioChannel) && (RadioChannel <= maxRadioChannel))
            {
                return true;
            }

            return false;
        }
        #endregion
    }
}

/*
 * Holds the displayed state of one handset for data binding, and every setter except Status's
 * empty one raises a change notification. HandsetIndexDisplay, HandsetIndexBackground and Status
 * are computed from stored fields, and CurrentmA is masked to 0 while charging. The setters of
 * those inputs therefore also notify the derived names. SetFrom copies another instance property
 * by property and assigns only values that differ, so a refresh raises notifications just for
 * changes.
 */
using System.Windows.Media;
using Talrelia.SystemManager.HandsetManager.Properties;

namespace Talrelia.SystemManager.HandsetManager.ViewModel
{
    public class HandsetViewModel : Talrelia.MVVM.ViewModelBase
    {
        /// <summary>
        /// Selection flag kept by the view model; SetFrom does not copy it, so a refresh leaves
        /// selection alone.
        /// </summary>
        private bool _isSelected;

        private bool _connected;
        private int _handsetId;
        private int? _smartcardId;
        private int? _handsetIndex;
        private bool? _smartcardPresent;
        private bool? _inUse;
        private bool? _duplicateIndex;
        private int? _batteryLevel;
        private int? _batteryRemainingCapacitymAh;
        private int? _batteryTotalCapacitymAh;
        private int? _currentmA;
        private int? _signalStrength;
        private string _response;
        private bool? _isMicrophoneOpen;
        /// <summary>
        /// Unlike most fields this is not nullable, so an unset value reads as 0.
        /// </summary>
        private int _timeOfLastResponse;
        private int? _radioChannel;
        private int? _systemId;
        private string _firmwareVersion;
        private string _configVersion;
        private bool? _isCharging;

        #region Calculated properties

        public Brush HandsetIndexBackground
        {
            get
            {
                // Null and false both mean no duplicate and give a null brush; only a true flag
                // gives red.
                if (_duplicateIndex == null || !_duplicateIndex.Value)
                {
                    return null;                   
                }
                // A new brush is created on each read.
                return new SolidColorBrush(Colors.Red);
            }
        }

        #endregion Calculated properties

        #region Properties

        public bool Connected
        {
            get { return _connected; }
            // Status is derived from the connection, so it is notified along with it.
            set { _connected = value; OnPropertyChanged("Connected"); OnPropertyChanged("Status"); }
        }

        public int HandsetId
        {
            get { return _handsetId; }
            set { _handsetId = value; OnPropertyChanged("HandsetId"); }
        }

        public int? SmartcardId
        {
            get { return _smartcardId; }
            set { _smartcardId = value; OnPropertyChanged("SmartcardId"); }
        }

        // Reporting of Handset indexes from handsets
        public string HandsetIndexDisplay
        {
            get
            {
                // No index gives null rather than an empty string.
                if (_handsetIndex == null)
                {
                    return null;
                }
                // With index 7 and DuplicateIndex true this gives "7 " followed by the Duplicate
                // resource text; with DuplicateIndex null or false it is just "7".
                return _duplicateIndex != null && (bool)_duplicateIndex ? _handsetIndex + " " + Resources.Duplicate : _handsetIndex.ToString();
            }
        }

        public int? HandsetIndex
        {
            get { return _handsetIndex; }
            set 
            { 
                _handsetIndex = value;
                // Both derived display properties read this field, so they are notified along with
                // HandsetIndex itself.
                OnPropertyChanged("HandsetIndexDisplay");
                OnPropertyChanged("HandsetIndexBackground");
                OnPropertyChanged("HandsetIndex");
            }
        }

        public bool? SmartcardPresent
        {
            get { return _smartcardPresent; }
            set { _smartcardPresent = value; OnPropertyChanged("SmartcardPresent"); }
        }

        public bool? InUse
        {
            get { return _inUse; }
            set { _inUse = value; OnPropertyChanged("InUse"); }
        }

       
        public bool? DuplicateIndex
        {
            get { return _duplicateIndex; }
            set 
            {
                _duplicateIndex = value; 
                // The display text and background depend on this flag as well as on the index, so
                // both are notified again here.
                OnPropertyChanged("HandsetIndexDisplay"); 
                OnPropertyChanged("HandsetIndexBackground"); 
                OnPropertyChanged("DuplicateIndex");
            }
        }

        public bool? IsCharging
        {
            get { return _isCharging; }
            // CurrentmA reads this flag, so a change in charging state is announced as a change of
            // CurrentmA too.
            set { _isCharging = value; OnPropertyChanged("IsCharging"); OnPropertyChanged("CurrentmA"); }
        }

        public int? BatteryLevel
        {
            get { return _batteryLevel; }
            set { _batteryLevel = value; OnPropertyChanged("BatteryLevel"); }
        }

        public int? BatteryRemainingCapacitymAh
        {
            get { return _batteryRemainingCapacitymAh; }
            set { _batteryRemainingCapacitymAh = value; OnPropertyChanged("BatteryRemainingCapacitymAh"); }
        }

        public int? BatteryTotalCapacitymAh
        {
            get { return _batteryTotalCapacitymAh; }
            set { _batteryTotalCapacitymAh = value; OnPropertyChanged("BatteryTotalCapacitymAh"); }
        }

        public int? CurrentmA
        {
            get
            {
                // While charging is true, the stored current is hidden and 0 is reported; null or
                // false passes the stored value through. For example, with 250 stored, charging
                // true reads 0 and charging false reads 250.
                if ((_isCharging != null && (bool)_isCharging))
                {
                    return 0;
                }

                return _currentmA;
            }
            set
            {
                // The raw value is stored even while charging, so it reappears once IsCharging
                // becomes false or null.
                _currentmA = value;
                OnPropertyChanged("CurrentmA");
            }
        }

        public int? SignalStrength
        {
            get { return _signalStrength; }
            set { _signalStrength = value; OnPropertyChanged("SignalStrength"); }
        }

        public string Response
        {
            get { return _response; }
            set { _response = value; OnPropertyChanged("Response"); }
        }

        public bool? IsMicrophoneOpen
        {
            get { return _isMicrophoneOpen; }
            set { _isMicrophoneOpen = value; OnPropertyChanged("IsMicrophoneOpen"); }
        }

        /// <summary>
            /// Implemented to include the time for handset response times in the front end client display.
        /// </summary>
        public int TimeOfLastResponse
        {
            get { return _timeOfLastResponse; }
            set { _timeOfLastResponse = value; OnPropertyChanged("TimeOfLastResponse"); }
        }

        public int? RadioChannel
        {
            get { return _radioChannel; }
            set { _radioChannel = value; OnPropertyChanged("RadioChannel"); }
        }

        public int? SystemId
        {
            get { return _systemId; }
            set { _systemId = value; OnPropertyChanged("SystemId"); }
        }

        public string FirmwareVersion
        {
            get { return _firmwareVersion; }
            set { _firmwareVersion = value; OnPropertyChanged("FirmwareVersion"); }
        }

        public string ConfigVersion
        {
            get { return _configVersion; }
            set { _configVersion = value; OnPropertyChanged("ConfigVersion"); }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; OnPropertyChanged("IsSelected"); }
        }

        public string Status
        {
            get {
                // The text comes from the Resources strings and is chosen only by the connected
                // flag.
                return _connected ? Resources.Connected : Resources.Disconnected;
            }
            // Assignments are ignored, so Status changes only through Connected, whose setter
            // raises its notification.
            set { }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Sets this handset upto properties of another handset - used in setting updates in handset view model properties
        /// </summary>
        /// <param name="h">The Handset view model to take properties from</param>
        public void SetFrom(HandsetViewModel h)
        {
            // Each comparison uses the getter values, so nullable values compare equal when both
            // are null, and notifications fire only on a real change.
            if (Connected != h.Connected)
            {
                Connected = h.Connected;
            }
            if (HandsetId != h.HandsetId)
            {
                HandsetId = h.HandsetId;
            }
            if (SmartcardId != h.SmartcardId)
            {
                SmartcardId = h.SmartcardId;
            }          
            // HandsetIndex and DuplicateIndex each notify the display and background properties,
            // so when both change, those derived names are notified twice.
            if (HandsetIndex != h.HandsetIndex)
            {
                HandsetIndex = h.HandsetIndex;
            }
            if (DuplicateIndex != h.DuplicateIndex)
            {
                DuplicateIndex = h.DuplicateIndex;
            }
            if (SmartcardPresent != h.SmartcardPresent)
            {
                SmartcardPresent = h.SmartcardPresent;
            }
            if (InUse != h.InUse)
            {
                InUse = h.InUse;
            }
            if (BatteryLevel != h.BatteryLevel)
            {
                BatteryLevel = h.BatteryLevel;
            }
            if (BatteryRemainingCapacitymAh != h.BatteryRemainingCapacitymAh)
            {
                BatteryRemainingCapacitymAh = h.BatteryRemainingCapacitymAh;
            }
            if (BatteryTotalCapacitymAh != h.BatteryTotalCapacitymAh)
            {
                BatteryTotalCapacitymAh = h.BatteryTotalCapacitymAh;
            }
            // Because the getters are compared and CurrentmA reports 0 while charging, a charging
            // source passes 0 here, not its stored current; IsCharging itself is not among the
            // copied values.
            if (CurrentmA != h.CurrentmA)
            {
                CurrentmA = h.CurrentmA;
            }
            if (SignalStrength != h.SignalStrength)
            {
                SignalStrength = h.SignalStrength;
            }
            // Strings compare by value with !=, so an equal string from the source does not notify
            // again.
            if (Response != h.Response)
            {
                Response = h.Response;
            }
            if (IsMicrophoneOpen != h.IsMicrophoneOpen)
            {
                IsMicrophoneOpen = h.IsMicrophoneOpen;
            }
            if (TimeOfLastResponse != h.TimeOfLastResponse)
            {
                TimeOfLastResponse = h.TimeOfLastResponse;
            }
            if (RadioChannel != h.RadioChannel)
            {
                RadioChannel = h.RadioChannel;
            }
            if (SystemId != h.SystemId)
            {
                SystemId = h.SystemId;
            }
            if (FirmwareVersion != h.FirmwareVersion)
            {
                FirmwareVersion = h.FirmwareVersion;
            }
            if (ConfigVersion != h.ConfigVersion)
            {
                ConfigVersion = h.ConfigVersion;
            }
        }

        #endregion Methods
    }
}

/*
 * Drives the loudspeaker mute and volume controls by exchanging speaker settings with a hub
 * through two proxies. The constructor wires view and view model to each other, creates the
 * proxies and starts ConnectToHub on a background task. ConnectToHub checks the API major version,
 * subscribes to updates and requests the current volume, and retries every ten seconds if any of
 * that throws. Slider changes restart a 100 ms timer, so only the settled value is sent, while
 * mute changes are sent at once. Both go through UpdateHandset, which maps the slider range onto
 * the handset scale. Incoming SpeakerUpdateEvent calls map the value back and raise change
 * notifications.
 */
using System;
using System.Linq;
using System.Windows.Threading;
using Talrelia.MVVM;
using Talrelia.SystemManager.AudioManager.View;
using System.Threading.Tasks;
using Microsoft.Practices.Composite.Events;
using Microsoft.Practices.Unity;
using Talrelia.CALExtensions;

namespace Talrelia.SystemManager.AudioManager.ViewModel
{
    public class AudioManagerViewModel : ViewModelBase, IAudioManagerViewModel, APIInterfaces.IAudioEvents, APIInterfaces.IAPIInterfaceStatusEvents
    {
        #region Private Declarations

        private const string ThisModule = "AudioManager";
        /// <summary>
        /// Captured in the constructor so that UpdateHandset always queues its sends on the thread
        /// that created the view model, whichever thread calls it.
        /// </summary>
        private Dispatcher _dispatcher;
        private Boolean _connected;
        private Boolean _waitingForCallback;
        private String _errorMessage;
        private DispatcherTimer _sliderTimer;
        private AudioAPIProxy.AudioProxy _audioProxy;
        private APIStatusProxy.APIInterfaceStatusProxy _interfaceProxy;
        /// <summary>
        /// Holds the current mute state, volume and slider range. Both volume mappings read its
        /// Minimum and Maximum, which default to 0 and 10.
        /// </summary>
        private AudioControlViewModel _loudspeaker = new AudioControlViewModel();

        #endregion

        #region Constructor and Destructor

        /// <summary>
        /// Setting View.ViewModel makes this object the view's DataContext. Each proxy receives
        /// this object, which implements the audio and status event interfaces.
        /// </summary>
        public AudioManagerViewModel(IAudioManagerView view, IEventAggregator eventAggregator)
        {
            _dispatcher = Dispatcher.CurrentDispatcher;

            _sliderTimer = new DispatcherTimer();
            // A slider that keeps moving within 100 ms of its last change sends nothing until it
            // pauses.
            _sliderTimer.Interval = new TimeSpan(0, 0, 0, 0, 100);
            _sliderTimer.Tick += SliderTimer_Tick;

            // This message shows only until the connection succeeds, because the ErrorText getter
            // hides it while _connected is true.
            ErrorText = "Connecting to TALRELIA Connector Hub...";
            View = view;
            View.ViewModel = this;

            _interfaceProxy = new APIStatusProxy.APIInterfaceStatusProxy(this, "APIStatus");

            _audioProxy = new AudioAPIProxy.AudioProxy(this, "AudioManagement");
            _audioProxy.Faulted += AudioProxy_Faulted;
            _audioProxy.ServiceReconnected += AudioProxy_ServiceReconnected;

            // Starts at 0 and unmuted, overriding the model's default of 10, until the hub reports
            // its actual setting.
            _loudspeaker.Volume = 0;
            _loudspeaker.Muted = false;

            // Connecting runs on a task so that a slow or failing hub does not block creation of
            // the view.
            Task.Factory.StartNew(() =>
                                      {
                                          ConnectToHub();
                                      });
        }
        #endregion

        public bool VolumeControlEnabled
        {
            get
            {
                // The value is recomputed on every read. Bindings refresh only when
                // VolumeControlEnabled is notified, which ConnectToHub, AudioProxy_Faulted and
                // AudioProxy_ServiceReconnected do.
                return _connected && !_waitingForCallback;
            }
        }

        public string ErrorText
        {
            get
            {
                // While connected, the stored message is hidden, so a message set then appears
                // only after the connection drops.
                return _connected ? String.Empty : _errorMessage;
            }

            set
            {
                _errorMessage = value;
                OnPropertyChanged("ErrorText");
            }
        }

        public bool MuteLoudspeaker
        {
            get
            {
                return _loudspeaker.Muted;
            }
            set
            {
                // Sends the new mute state immediately with the current volume, without waiting
                // for the timer. _loudspeaker.Muted itself changes only when SpeakerUpdateEvent
                // arrives.
                UpdateHandset(value, _loudspeaker.Volume);
                OnPropertyChanged("MuteLoudspeaker");
            }
        }

        public int Volume
        {
            get
            {
                return _loudspeaker.Volume;
            }

            set
            {
                // An unchanged value returns without restarting the timer or raising a
                // notification.
                if (value != _loudspeaker.Volume)
                {
                    // Stop followed by Start restarts the countdown. For example, changes at 0, 50
                    // and 120 ms produce a single send near 220 ms, carrying the last value.
                    _sliderTimer.Stop();
                    _sliderTimer.Start();
                    _loudspeaker.Volume = value;
                    OnPropertyChanged("Volume");
                }
            }
        }

        public AudioControlViewModel Loudspeaker
        {
            get
            {
                return _loudspeaker;
            }
        }

        #region Implementation of IAudioManagerViewModel

        /// <summary>Gets the view associated with this controller.</summary>
        public IAudioManagerView View { get; set; }

        /// <summary>Gets or sets the menu items that this controller adds to the right click menu.</summary>
        public MenuComponent[] MenuItems { get; set; }

        #endregion

        #region License state

        /// <summary>
        /// This function is called whenever the license state has changed.
        /// </summary>
        public void LicenseStateChanged() { }
        #endregion

        #region AudioManager business logic

        private void SliderTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it fires once per pause rather than every 100 ms.
            _sliderTimer.Stop();
            UpdateHandset(_loudspeaker.Muted, _loudspeaker.Volume);
        }

        private void ConnectToHub()
        {
            try
            {
                // Any exception from the version check or the subscriptions lands in the catch and
                // schedules a retry.
                Version apiVersion = _interfaceProxy.GetAPIVersion();
                // Only major version 1 is accepted. Any other version leaves a message and
                // schedules no retry.
                if (apiVersion.Major == 1)
                {
                    _audioProxy.Subscribe(APIInterfaces.AudioSubscriptionTopics.SpeakerUpdateTopic, ThisModule);
                    _audioProxy.Subscribe(APIInterfaces.AudioSubscriptionTopics.RecorderUpdateTopic, ThisModule);
                    // _connected must be set before ErrorText is cleared, because the change
                    // notification makes bindings read the getter, which then returns empty
                    // instead of the old message.
                    _connected = true;
                    ErrorText = String.Empty;
                    // We have reloaded, so grab the settings from the connector
                    _audioProxy.RequestGetSpeakerVolume(0u);
                    // Either way, the control becomes available again
                    OnPropertyChanged("VolumeControlEnabled");
                }
                else
                {
                    ErrorText = "This program can only run against version 1 of TALRELIA Hub. Please reinstall.";
                }
            }
            catch
            {
                ErrorText = "Cannot connect to TALRELIA Connector Hub. Retrying...";
                // Each failure schedules exactly one new attempt, after a 10 s sleep on another
                // task. Retries continue until an attempt succeeds or the version is rejected.
                Task.Factory.StartNew(() =>
                    {
                        System.Threading.Thread.Sleep(10000);
                        ConnectToHub();
                    });
            }
        }

        private void AudioProxy_Faulted(object sender, EventArgs e)
        {
            // Clearing _connected disables the control and makes ErrorText visible. While it stays
            // false, UpdateHandset drops every send.
            _connected = false;
            ErrorText = "Connection broken to TALRELIA Connector Hub";
            OnPropertyChanged("VolumeControlEnabled");
        }

        private void AudioProxy_ServiceReconnected(object sender, EventArgs e)
        {
            _connected = true;
            ErrorText = String.Empty;
            // Asks the hub for the speaker volume again so the controls show its current state
            // after the reconnect.
            _audioProxy.RequestGetSpeakerVolume(0u);
            // Either way, the control becomes available again
            OnPropertyChanged("VolumeControlEnabled");
        }

        /// <summary>
        /// Maps slider Minimum..Maximum onto the handset scale -5..29, truncating. With 0..10: 0
        /// gives -5, 5 gives -5 + (int)(34*5/10) = 12, and 10 gives 29.
        /// </summary>
        private int MapVolumeToHandsetScale(int controlVolume)
        {
            int handsetVolume = 0;
            int minHandsetVolume = -5;
            int maxHandsetVolume = 29;

            double handsetRange = maxHandsetVolume - minHandsetVolume;
            double controlRange = _loudspeaker.Maximum - _loudspeaker.Minimum;
            handsetVolume = minHandsetVolume + (int) (handsetRange * (controlVolume - _loudspeaker.Minimum) / controlRange);
            return handsetVolume;
        }

        /// <summary>
        /// Inverse of MapVolumeToHandsetScale, but it divides by 35 instead of 34, rounds instead
        /// of truncating, and measures the result from 0 rather than from Minimum. With a 0..10
        /// range: -5 gives 0, 12 gives Math.Round(170/35.0) = 5, and 29 gives Math.Round(340/35.0)
        /// = 10.
        /// </summary>
        private int MapHandsetScaleToVolume(int handsetVolume)
        {
            int controlVolume = 0;
            int minHandsetVolume = -5;
            int maxHandsetVolume = 29;

            double handsetRange = maxHandsetVolume - minHandsetVolume + 1;
            double controlRange = _loudspeaker.Maximum - _loudspeaker.Minimum;
            controlVolume = (int) Math.Round(controlRange * (handsetVolume - minHandsetVolume) / handsetRange);
            return controlVolume;
        }

        private void UpdateHandset(bool speakerMuted, int volume)
        {
            // The lambda captures speakerMuted and volume as they are at call time. _connected,
            // however, is checked only when the action runs on the dispatcher.
            Action action = () =>
            {
                if (_connected)
                {
                    // The proxy takes an on flag, so the muted state is inverted before sending.
                    bool enabled = !speakerMuted;
                    int handsetVolume = MapVolumeToHandsetScale(volume);

                    try
                    {
                       _audioProxy.RequestSetSpeakerVolume(0u, enabled, handsetVolume);
                    }
                    catch
                    {
                        // For now, ignore the error since it will be handled elsewhere
                    }
                }
            };
            // BeginInvoke returns immediately, and the send runs later on the dispatcher thread.
            _dispatcher.BeginInvoke(action);
        }

        #endregion

        #region APIInterfaces.IAudioEvents

        /// <summary>
        /// Writes the backing model directly rather than going through Volume and MuteLoudspeaker.
        /// An incoming update therefore neither restarts the slider timer nor echoes the value back
        /// to the hub; the two notifications that follow refresh the bound controls.
        /// </summary>
        void APIInterfaces.IAudioEvents.SpeakerUpdateEvent(uint uid, bool isOn, int volume)
        {
            // Update the state of the Mute and Slider controls
            _loudspeaker.Muted = !isOn;
            _loudspeaker.Volume = MapHandsetScaleToVolume(volume);
            OnPropertyChanged("MuteLoudspeaker");
            OnPropertyChanged("Volume");
        }
        #endregion
    }

    /// <summary>
    /// Bindable holder for one audio control's state. Every setter stores the value and raises
    /// PropertyChanged, with no equality check or range validation, so Volume can lie outside
    /// Minimum..Maximum.
    /// </summary>
    public class AudioControlViewModel : ViewModelBase
    {
        private bool _muted;
        private int _volume = 10;
        private int _minimum;
        private int _maximum = 10;
        /// <summary>
        /// The default ticks match the default 0..10 range, and changing Minimum or Maximum does
        /// not rebuild them.
        /// </summary>
        private double[] _ticks = {0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10};

        public bool Muted
        {
            get
            {
                return _muted;
            }
            set
            {
                _muted = value;
                OnPropertyChanged("Muted");
            }
        }

        public int Volume
        {
            get
            {
                return _volume;
            }
            set
            {
                _volume = value;
                OnPropertyChanged("Volume");
            }
        }

        public int Minimum
        {
            get
            {
                return _minimum;
            }
            set
            {
                _minimum = value;
                OnPropertyChanged("Minimum");
            }
        }

        public int Maximum
        {
            get
            {
                return _maximum;
            }
            set
            {
                _maximum = value;
                OnPropertyChanged("Maximum");
            }
        }

        public double[] Ticks
        {
            get
            {
                return _ticks;
            }
            set
            {
                _ticks = value;
                OnPropertyChanged("Ticks");
            }
        }
    }
}

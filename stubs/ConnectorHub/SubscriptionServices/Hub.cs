// Stand-in for the TALRELIA Connector Hub (a server that commands the devices, not rebuilt here):
// one hub state for the process, which the proxies change and which calls back the callbacks
// subscribed to each topic. The API version is 1.0 unless TALRELIA_HUB_API_VERSION says
// otherwise; the devices come from the CSV file named by TALRELIA_HUB_DEVICES (none if unset).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using APIInterfaces;

namespace SubscriptionServices
{
    internal static class Hub
    {
        private class Subscription
        {
            public string Topic;
            public object Proxy;
            public object Callback;
        }

        private static readonly object _lock = new object();
        private static readonly List<Subscription> _subscriptions = new List<Subscription>();
        private static readonly Dictionary<string, IdentificationMode> _identificationModes = new Dictionary<string, IdentificationMode>();
        private static List<DeviceStatus> _devices;
        private static AlarmMode _alarmMode = AlarmMode.Off;
        private static bool _speakerOn = true;
        private static int _speakerVolume;

        public static Version ApiVersion
        {
            get
            {
                string version = Environment.GetEnvironmentVariable("TALRELIA_HUB_API_VERSION");
                return string.IsNullOrEmpty(version) ? new Version(1, 0) : new Version(version);
            }
        }

        public static void Subscribe(string topic, object proxy, object callback)
        {
            lock (_lock)
            {
                if (!_subscriptions.Any(s => s.Topic == topic && s.Proxy == proxy))
                {
                    _subscriptions.Add(new Subscription { Topic = topic, Proxy = proxy, Callback = callback });
                }
            }
        }

        public static void Unsubscribe(object proxy)
        {
            lock (_lock)
            {
                _subscriptions.RemoveAll(s => s.Proxy == proxy);
            }
        }

        #region Audio

        public static void GetSpeakerVolume(uint uid)
        {
            bool isOn;
            int volume;
            lock (_lock)
            {
                isOn = _speakerOn;
                volume = _speakerVolume;
            }
            Notify<IAudioEvents>(AudioSubscriptionTopics.SpeakerUpdateTopic, e => e.SpeakerUpdateEvent(uid, isOn, volume));
        }

        public static void SetSpeakerVolume(uint uid, bool isOn, int volume)
        {
            lock (_lock)
            {
                _speakerOn = isOn;
                _speakerVolume = volume;
            }
            Notify<IAudioEvents>(AudioSubscriptionTopics.SpeakerUpdateTopic, e => e.SpeakerUpdateEvent(uid, isOn, volume));
        }

        #endregion

        #region Connector management

        public static AlarmMode AlarmMode
        {
            get
            {
                lock (_lock)
                {
                    return _alarmMode;
                }
            }
            set
            {
                lock (_lock)
                {
                    _alarmMode = value;
                }
                Notify<IConnectorManagementEvents>(ConnectorManagementSubscriptionTopics.AlarmMode, e => e.AlarmModeChangedEvent(value));
            }
        }

        public static List<DeviceStatus> GetDeviceStatusList()
        {
            lock (_lock)
            {
                return new List<DeviceStatus>(Devices);
            }
        }

        /// <summary>
        /// Kept on the devices; the API has no event for it. UID 0 stands for all handsets.
        /// </summary>
        public static void SetIdentificationMode(uint uid, IdentificationMode mode)
        {
            lock (_lock)
            {
                foreach (DeviceStatus device in Handsets.Where(d => uid == 0 || d.UID == uid.ToString(CultureInfo.InvariantCulture)))
                {
                    _identificationModes[device.UID] = mode;
                }
            }
        }

        /// <summary>
        /// The handsets switch off, so they are reported as removed.
        /// </summary>
        public static void PowerOff()
        {
            List<DeviceStatus> removed;
            lock (_lock)
            {
                removed = Handsets.ToList();
                Devices.RemoveAll(removed.Contains);
            }
            NotifyDevices(new List<DeviceStatus>(), removed, new List<DeviceStatus>());
        }

        /// <summary>
        /// Sets a value on the base station with that UID and on the handsets; nothing changes
        /// when there is no such base station.
        /// </summary>
        public static void ChangeNetworkSetting(uint basestationUid, Action<DeviceStatus> change)
        {
            List<DeviceStatus> changed = new List<DeviceStatus>();
            lock (_lock)
            {
                DeviceStatus baseStation = Devices.FirstOrDefault(d => IsBaseStation(d) && d.UID == basestationUid.ToString(CultureInfo.InvariantCulture));
                if (baseStation != null)
                {
                    changed.Add(baseStation);
                    changed.AddRange(Handsets);
                    changed.ForEach(change);
                }
            }
            NotifyDevices(new List<DeviceStatus>(), new List<DeviceStatus>(), changed);
        }

        /// <summary>
        /// Gives the device a new index; every handset whose DuplicateIndex changes with it is
        /// reported as changed too.
        /// </summary>
        public static void Reindex(uint uid, int index)
        {
            List<DeviceStatus> changed = new List<DeviceStatus>();
            lock (_lock)
            {
                DeviceStatus device = Devices.FirstOrDefault(d => d.UID == uid.ToString(CultureInfo.InvariantCulture));
                if (device != null)
                {
                    device.Index = (uint)index;
                    changed.Add(device);
                    changed.AddRange(MarkDuplicateIndexes().Where(d => d != device));
                }
            }
            NotifyDevices(new List<DeviceStatus>(), new List<DeviceStatus>(), changed);
        }

        #endregion

        #region Devices

        private static List<DeviceStatus> Devices
        {
            get
            {
                if (_devices == null)
                {
                    _devices = LoadDevices(Environment.GetEnvironmentVariable("TALRELIA_HUB_DEVICES"));
                    MarkDuplicateIndexes();
                }
                return _devices;
            }
        }

        private static IEnumerable<DeviceStatus> Handsets
        {
            get { return Devices.Where(d => !IsBaseStation(d)); }
        }

        private static bool IsBaseStation(DeviceStatus device)
        {
            return device.IsBaseStation != null && device.IsBaseStation.Value;
        }

        /// <summary>
        /// Sets DuplicateIndex on every handset: true where another handset has the same index.
        /// Returns the handsets whose flag changed.
        /// </summary>
        private static List<DeviceStatus> MarkDuplicateIndexes()
        {
            List<DeviceStatus> handsets = Handsets.ToList();
            List<DeviceStatus> changed = new List<DeviceStatus>();
            foreach (DeviceStatus handset in handsets)
            {
                bool duplicate = handset.Index != null && handsets.Count(h => h.Index == handset.Index) > 1;
                if (handset.DuplicateIndex != duplicate)
                {
                    handset.DuplicateIndex = duplicate;
                    changed.Add(handset);
                }
            }
            return changed;
        }

        /// <summary>
        /// Reads a CSV file whose header names DeviceStatus properties; an empty cell is null.
        /// </summary>
        private static List<DeviceStatus> LoadDevices(string path)
        {
            List<DeviceStatus> devices = new List<DeviceStatus>();
            if (string.IsNullOrEmpty(path))
            {
                return devices;
            }
            string[] lines = File.ReadAllLines(path).Where(l => l.Trim().Length > 0).ToArray();
            string[] columns = lines[0].Split(',').Select(c => c.Trim()).ToArray();
            foreach (string line in lines.Skip(1))
            {
                string[] cells = line.Split(',');
                DeviceStatus device = new DeviceStatus();
                for (int i = 0; i < columns.Length && i < cells.Length; i++)
                {
                    string cell = cells[i].Trim();
                    if (cell.Length == 0)
                    {
                        continue;
                    }
                    PropertyInfo property = typeof(DeviceStatus).GetProperty(columns[i]);
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(device, type == typeof(Version) ? new Version(cell) : Convert.ChangeType(cell, type, CultureInfo.InvariantCulture));
                }
                devices.Add(device);
            }
            return devices;
        }

        #endregion

        #region Callbacks

        private static void NotifyDevices(List<DeviceStatus> added, List<DeviceStatus> removed, List<DeviceStatus> changed)
        {
            Notify<IDeviceStatusEvents>(DeviceStatusSubscriptionTopics.HandsetStatus, e => e.ConnectedDeviceStatusListUpdate(added, removed, changed));
        }

        /// <summary>
        /// Calls the callbacks subscribed to the topic, outside the lock.
        /// </summary>
        private static void Notify<TEvents>(string topic, Action<TEvents> call)
        {
            List<TEvents> callbacks;
            lock (_lock)
            {
                callbacks = _subscriptions.Where(s => s.Topic == topic).Select(s => s.Callback).OfType<TEvents>().ToList();
            }
            callbacks.ForEach(call);
        }

        #endregion
    }
}

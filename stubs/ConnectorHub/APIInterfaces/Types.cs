// Stand-in for the TALRELIA Connector Hub's client API (a server that commands the devices, not
// rebuilt here): the data types and topic names that this program uses.
using System;

namespace APIInterfaces
{
    public enum AlarmMode
    {
        Off,
        WhenOutOfRange
    }

    public enum IdentificationMode
    {
        Off,
        Beeping,
        Flashing,
        FlashingAndBeeping
    }

    /// <summary>
    /// The state of one handset or base station; a value the device has not reported is null.
    /// </summary>
    public class DeviceStatus
    {
        public string UID { get; set; }
        public bool? IsBaseStation { get; set; }
        public uint? Index { get; set; }
        public bool? DuplicateIndex { get; set; }
        public uint? Channel { get; set; }
        public uint? SystemId { get; set; }
        public int? SignalLevel { get; set; }
        public int? CurrentmA { get; set; }
        public int? BatteryRemainingCapacitymAh { get; set; }
        public int? BatteryTotalCapacitymAh { get; set; }
        public bool? IsCharging { get; set; }
        public bool? IsSmartCardInserted { get; set; }
        public bool? IsInUse { get; set; }
        public Version FirmwareVersion { get; set; }
        public string ConfigName { get; set; }
    }

    /// <summary>
    /// The state of a hub device; the stand-in reports none.
    /// </summary>
    public class HubDeviceStatus
    {
    }

    public static class AudioSubscriptionTopics
    {
        public const string SpeakerUpdateTopic = "SpeakerUpdate";
        public const string RecorderUpdateTopic = "RecorderUpdate";
    }

    public static class DeviceStatusSubscriptionTopics
    {
        public const string HandsetStatus = "HandsetStatus";
    }

    public static class ConnectorManagementSubscriptionTopics
    {
        public const string AlarmMode = "AlarmMode";
    }
}

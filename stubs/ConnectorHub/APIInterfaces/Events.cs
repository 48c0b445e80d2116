// Stand-in for the TALRELIA Connector Hub's client API (a server that commands the devices, not
// rebuilt here): the callbacks through which the hub tells its subscribers of changes.
using System.Collections.Generic;

namespace APIInterfaces
{
    public interface IAPIInterfaceStatusEvents
    {
        void LicenseStateChanged();
    }

    public interface IAudioEvents
    {
        /// <summary>A loudspeaker's state: on or off, and its volume on the handset scale.</summary>
        void SpeakerUpdateEvent(uint uid, bool isOn, int volume);
    }

    public interface IDeviceStatusEvents
    {
        void ConnectedDeviceStatusListUpdate(List<DeviceStatus> addedDevices, List<DeviceStatus> removedDevices, List<DeviceStatus> changedDevices);

        void HubDeviceStatusListUpdate(List<HubDeviceStatus> addedHubDevices, List<HubDeviceStatus> removedHubDevices, List<HubDeviceStatus> changedHubDevices);
    }

    public interface IConnectorManagementEvents
    {
        void AlarmModeChangedEvent(AlarmMode mode);
    }
}

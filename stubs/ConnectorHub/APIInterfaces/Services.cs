// Stand-in for the TALRELIA Connector Hub's client API (a server that commands the devices, not
// rebuilt here): the requests that this program sends.
using System.Collections.Generic;

namespace APIInterfaces
{
    public interface IAudioSubscriptionService
    {
        void RequestGetSpeakerVolume(uint uid);

        void RequestSetSpeakerVolume(uint uid, bool isOn, int volume);
    }

    public interface IDeviceStatusSubscriptionService
    {
        List<DeviceStatus> GetDeviceStatusList();
    }

    public interface IConnectorManagementSubscriptionService
    {
        AlarmMode GetAlarmMode();

        void RequestAlarmMode(AlarmMode mode);

        /// <summary>UID 0 stands for all handsets.</summary>
        void RequestIdentificationMode(uint uid, IdentificationMode mode);

        void RequestPowerOff();

        void RequestChangeRadioChannel(uint basestationUid, int radioChannel);

        void RequestChangeSystemID(uint basestationUid, int systemId);

        void RequestReindex(uint uid, int index);
    }
}

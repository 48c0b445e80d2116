// Stand-in for the TALRELIA Connector Hub's client proxies (a server that commands the devices,
// not rebuilt here): the alarm, identification and network requests of the in-process hub.
using APIInterfaces;
using SubscriptionServices;

namespace ConnectorManagementAPIProxy
{
    public class ConnectorManagementProxy : SubscriptionServiceProxyBase<IConnectorManagementSubscriptionService, IConnectorManagementEvents>, IConnectorManagementSubscriptionService
    {
        public ConnectorManagementProxy(IConnectorManagementEvents callback, string endpointName)
            : base(callback, endpointName)
        {
        }

        public AlarmMode GetAlarmMode()
        {
            return Hub.AlarmMode;
        }

        public void RequestAlarmMode(AlarmMode mode)
        {
            Hub.AlarmMode = mode;
        }

        public void RequestIdentificationMode(uint uid, IdentificationMode mode)
        {
            Hub.SetIdentificationMode(uid, mode);
        }

        public void RequestPowerOff()
        {
            Hub.PowerOff();
        }

        public void RequestChangeRadioChannel(uint basestationUid, int radioChannel)
        {
            Hub.ChangeNetworkSetting(basestationUid, device => device.Channel = (uint)radioChannel);
        }

        public void RequestChangeSystemID(uint basestationUid, int systemId)
        {
            Hub.ChangeNetworkSetting(basestationUid, device => device.SystemId = (uint)systemId);
        }

        public void RequestReindex(uint uid, int index)
        {
            Hub.Reindex(uid, index);
        }
    }
}

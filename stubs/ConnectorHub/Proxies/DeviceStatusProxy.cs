// Stand-in for the TALRELIA Connector Hub's client proxies (a server that commands the devices,
// not rebuilt here): the device list of the in-process hub.
using System.Collections.Generic;
using APIInterfaces;
using SubscriptionServices;

namespace DeviceStatusAPIProxy
{
    public class DeviceStatusProxy : SubscriptionServiceProxyBase<IDeviceStatusSubscriptionService, IDeviceStatusEvents>, IDeviceStatusSubscriptionService
    {
        public DeviceStatusProxy(IDeviceStatusEvents callback, string endpointName)
            : base(callback, endpointName)
        {
        }

        public List<DeviceStatus> GetDeviceStatusList()
        {
            return Hub.GetDeviceStatusList();
        }
    }
}

// Stand-in for the TALRELIA Connector Hub's client proxies (a server that commands the devices,
// not rebuilt here): the proxy that tells which API version the in-process hub serves.
using System;
using APIInterfaces;
using SubscriptionServices;

namespace APIStatusProxy
{
    public class APIInterfaceStatusProxy
    {
        /// <summary>
        /// The in-process hub has no endpoints and no licence events to send, so neither argument
        /// is used.
        /// </summary>
        public APIInterfaceStatusProxy(IAPIInterfaceStatusEvents callback, string endpointName)
        {
        }

        public Version GetAPIVersion()
        {
            return Hub.ApiVersion;
        }
    }
}

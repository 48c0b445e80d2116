// Stand-in for the TALRELIA Connector Hub's client proxies (a server that commands the devices,
// not rebuilt here): the loudspeaker requests of the in-process hub.
using APIInterfaces;
using SubscriptionServices;

namespace AudioAPIProxy
{
    public class AudioProxy : SubscriptionServiceProxyBase<IAudioSubscriptionService, IAudioEvents>, IAudioSubscriptionService
    {
        public AudioProxy(IAudioEvents callback, string endpointName)
            : base(callback, endpointName)
        {
        }

        public void RequestGetSpeakerVolume(uint uid)
        {
            Hub.GetSpeakerVolume(uid);
        }

        public void RequestSetSpeakerVolume(uint uid, bool isOn, int volume)
        {
            Hub.SetSpeakerVolume(uid, isOn, volume);
        }
    }
}

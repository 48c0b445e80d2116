// Stand-in for the TALRELIA Connector Hub's client proxies (a server that commands the devices,
// not rebuilt here): the base of the proxies that subscribe to topics of the in-process hub.
using System;

namespace SubscriptionServices
{
    /// <summary>
    /// A client of one hub service; TEvents is the callback that the hub calls for the topics
    /// subscribed to.
    /// </summary>
    public abstract class SubscriptionServiceProxyBase<TService, TEvents>
    {
        private readonly TEvents _callback;

        /// <summary>
        /// The in-process hub has no endpoints, so the name is not used.
        /// </summary>
        protected SubscriptionServiceProxyBase(TEvents callback, string endpointName)
        {
            _callback = callback;
        }

        /// <summary>
        /// Raised when the link to the hub breaks; the in-process hub has no link to lose.
        /// </summary>
        public event EventHandler Faulted;

        /// <summary>
        /// Raised when a broken link comes back; the in-process hub has no link to lose.
        /// </summary>
        public event EventHandler ServiceReconnected;

        public void Subscribe(string topic, string subscriber)
        {
            Hub.Subscribe(topic, this, _callback);
        }

        public void UnsubscribeFromAllTopics()
        {
            Hub.Unsubscribe(this);
        }
    }
}

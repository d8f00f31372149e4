/*
 * Defines the contract for a publish/subscribe connection client. It covers connecting,
 * reconnecting, retrying and disconnecting, and subscribing to named events with untyped or typed
 * handlers, in sync and async forms. It also covers publishing and checking subscriptions.
 * Lifecycle changes and errors are reported through events that carry IConnectorEventArgs. Retry
 * settings, the logging switch and the LogMessage callback are settable properties.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Privatia.BELLALIN.Connector.Common
{
	public interface IConnectorClient
	{
		bool IsConnected { get; }
		int ConnectionRetryInterval { get; set; }
		int MaxConnectionRetries { get; set; }
        event EventHandler<IConnectorEventArgs> OnConnected;
        event EventHandler<IConnectorEventArgs> OnDisconnected;
        event EventHandler<IConnectorEventArgs> OnConnecting;
        event EventHandler<IConnectorEventArgs> OnReconnecting;
        event EventHandler<IConnectorEventArgs> OnSubscribed;
        event EventHandler<IConnectorEventArgs> OnUnsubscribed;
        event EventHandler<IConnectorEventArgs> OnError;
        bool LogEnabled { get; set; }
        Action<string> LogMessage { get; set; }
       
        void Connect(string connectionUrl, Dictionary<string,string> queryString = null);
		
		void Reconnect();
		
        void RetryConnection(int waitPeriodSeconds);

        void Disconnect();

        void Subscribe(string eventName, Action<object> handler);

        void Subscribe<T>(string eventName, Action<T> handler);

        Task SubscribeAsync(string eventName, Action<object> handler);

        Task SubscribeAsync<T>(string eventName, Action<T> handler);

        void Unsubscribe(string eventName);

        Task UnsubscribeAsync(string eventName);

        void Publish(string eventName);

        void Publish<T>(string eventName, T data);

        /// <summary>
        /// This overload takes no event name. Because of the constraint, the data always carries an
        /// EventName property.
        /// </summary>
        void Publish<T>(T data) where T : ConnectorEventData;
        
        Task PublishAsync<T>(string eventName, T data);

        bool IsSubscribedTo(string eventName);
    }

    /// <summary>
    /// Gives handlers of every client event the same ConnectorEventData, which ConnectionEventArgs
    /// supplies.
    /// </summary>
    public interface IConnectorEventArgs
    {
        ConnectorEventData EventData { get; }
    }
}

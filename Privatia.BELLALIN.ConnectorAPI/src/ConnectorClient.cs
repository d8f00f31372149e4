using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI.SignalR;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Privatia.BELLALIN.ConnectorAPI
{
    /// <summary>
    /// Wraps one connector client created at construction, so retry and logging settings can be
    /// applied before Open. Forwards that client's connection and error events to the delegate
    /// properties below.
    /// </summary>
    public class ConnectorClient
    {        
        /// <summary>
        /// Used as the default retry interval set in the constructor.
        /// </summary>
        public const int  MinConnectionRetryInterval = 5000;        

        public delegate void ConnectionChangedDelegate(ConnectionStatus status, string data);
        
        private IConnectorClient rtfClient = null;

        
        /// <summary>
        /// Event raised when connected to the Connector API
        /// </summary>
        public ConnectionChangedDelegate Connected { get; set; }

        /// <summary>
        /// Event raised when disconnected from the Connector API
        /// </summary>
        public  ConnectionChangedDelegate Disconnected { get; set; }


        /// <summary>
        /// Event raised when there is an error reported for the Connector API
        /// </summary>
        public ConnectionChangedDelegate ErrorRaised { get; set; }

        /// <summary>
        /// Gets or sets the log message action/delegate.
        /// </summary>
        /// <value>
        /// The log message.
        /// </value>
        public Action<string> LogMessage
        {
            get
            {
                if (rtfClient != null)
                {
                    return rtfClient.LogMessage;
                }
                else
                {
                    return null;
                }
            }
            // The value is handed straight to the underlying client, and assigning it also turns
            // logging on for that client.
            set
            {
                if (rtfClient != null)
                {
                    rtfClient.LogMessage = value;
                    rtfClient.LogEnabled = true;
                }
            }
        }

        /// <summary>
        /// Write-only. Overrides the default of 3 set in the constructor, and changes go straight
        /// to the client.
        /// </summary>
        public int MaxConnectionRetries
        {
            set { rtfClient.MaxConnectionRetries = value; }
        }
        public int ConnectionRetryInterval
        {
            set { rtfClient.ConnectionRetryInterval = value; }
        }

        public string ConnectedURL { get; private set; }

        
        public TextWriter textWriter { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectorClient"/> class.
        /// </summary>
        public ConnectorClient()
        {
            
            // The factory returns a new client on every call, so each ConnectorClient has its own
            // connection.
            rtfClient = ConnectorClientFactory.GetInstance().GetConnectorClient(ConnectorClientType.SignalRClient);
            rtfClient.OnConnected += Subscriber_OnConnected;
            rtfClient.OnDisconnected += Subscriber_OnDisconnected;
            // Defaults are 3 retries at MinConnectionRetryInterval; callers can override both
            // through the setters above.
            rtfClient.MaxConnectionRetries = 3;
            rtfClient.ConnectionRetryInterval = MinConnectionRetryInterval;
            rtfClient.OnError += Subscriber_OnError;           
            
        }

     /// <summary>
     /// Opens a connection to the associated ConnectorAPI.
     /// </summary>
     /// <param name="connectionUrl">URL of the ConnectorAPI.</param>        
        public void Open(string connectionUrl)
        {
            // Stored before connecting so the Connected message names this URL even if the event
            // is raised during Connect.
            ConnectedURL = connectionUrl;
            rtfClient.Connect(connectionUrl);
        }


        /// <summary>
        /// Closes a connection with the ConnectorAPI
        /// </summary>
        public void Close()
        {
            rtfClient.Disconnect();
        }
        /// <summary>
        /// Sends the specified event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="data">The data.</param>
        public  void Send<T>(string eventName, T data)
        {
            rtfClient.Publish<T>(eventName,data);
        }

        public async Task SendAsync<T>(string eventName, T data)
        {
            await rtfClient.PublishAsync<T>(eventName, data);
        }
        /// <summary>
        /// Subscribes to asynchronous event handler. Call back executes in a non-UI thread context.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        /// <param name="handler">The handler.</param>
        public void Subscribe<T>(string eventName, Action<T> handler)
        {
            rtfClient.Subscribe(eventName,handler);
        }

        public async Task SubscribeAsync<T>(string eventName, Action<T> handler)
        {
            await rtfClient.SubscribeAsync<T>(eventName, handler);
        }

        /// <summary>
        /// Unsubscribes from the named event.
        /// </summary>
        /// <param name="eventName">Name of the event.</param>
        public void Unsubscribe(string eventName)
        {
            rtfClient.Unsubscribe(eventName);
        }

        public async Task UnsubscribeAsync(string eventName)
        {
            await rtfClient.UnsubscribeAsync(eventName);
        }

        /// <summary>
        /// Subscribers the on connected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        private void Subscriber_OnConnected(object sender, IConnectorEventArgs e)
        {
            // The delegates stay null until the caller assigns them, and with none assigned the
            // notification is dropped.
            Connected?.Invoke(ConnectionStatus.Connected,"ConnectorClient connected to " + ConnectedURL);
        }
        /// <summary>
        /// Subscribers the on disconnected.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        private void Subscriber_OnDisconnected(object sender, IConnectorEventArgs e)
        {
            // Reports the URL from the last Open call.
            Disconnected?.Invoke(ConnectionStatus.Disconnected, "ConnectorClient disconnected from  " + ConnectedURL);
        }
        /// <summary>
        /// Subscribers the on error.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        private void Subscriber_OnError(object sender, IConnectorEventArgs e)
        {
            // The status reflects IsConnected at the moment the error is reported. The data
            // argument is the event name from the error's event data, not a separate message.
            ErrorRaised?.Invoke(rtfClient.IsConnected ? ConnectionStatus.Connected : ConnectionStatus.Disconnected,e.EventData.EventName);
        }

    }

}

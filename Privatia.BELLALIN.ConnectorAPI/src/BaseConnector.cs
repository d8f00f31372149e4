using Privatia.BELLALIN.Connector.Common;
using System;

namespace Privatia.BELLALIN.ConnectorAPI
{
    /// <summary>
    /// Abstract class representing a Connector
    /// </summary>
    public abstract class BaseConnector
    {

        /// <summary>
        /// Null until Open creates it. Members that use it check for null first, so settings and
        /// Close can be called before Open without failing.
        /// </summary>
        protected IConnectorClient rtfClient = null;

        /// <summary>
        /// Kept here so values set before Open reach the client when it is created.
        /// </summary>
        private int autoReconnectDelay;
        private int autoReconnectionMaxAttempts;

        protected ConnectorClientType RTFSelection { get; private set; }

        public event EventHandler Connected;
        public event EventHandler Disconnected;
        public event EventHandler Reconnecting;

        public event EventHandler<string> Subscribed;
        public event EventHandler<string> Unsubscribed;

        public event EventHandler<string> ErrorRaised;

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseConnector" /> class.
        /// </summary>
        protected BaseConnector()
        {         
            // The setter is private and this is the only assignment, so Open always requests a
            // SignalR client.
            RTFSelection = ConnectorClientType.SignalRClient;
            BaseURL = "";
            // One reconnect attempt by default. The delay stays 0 until AutoReconnectDelay is set.
            AutoReconnectMaxAttempts = 1;
            
            
        }

        protected string BaseURL { get; set; }

        /// <summary>
        /// Establishs a connection with a ConnectorAPI hosted with the specified URI.
        /// </summary>
        /// <param name="baseURL">The base URL.</param>
        public virtual void Open(string baseURL)
        {
            // Each call creates and wires a new client, but this method does not call Connect
            // itself.
            BaseURL = baseURL;
            InitialiseRTFClient(RTFSelection);
        }
        /// <summary>
        /// Closes a connection with a ConnectorAPI.
        /// </summary>
        public void Close()
        {
            // Before Open, or once the connection has dropped, this does nothing.
            if (IsConnected)
            {
                rtfClient.Disconnect();
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsConnected
        {
            get { return rtfClient != null && rtfClient.IsConnected; }
        }


        /// <summary>
        /// Gets or sets the automatic reconnect delay.
        /// </summary>
        /// <value>
        /// The automatic reconnect delay.
        /// </value>
        public int AutoReconnectDelay
        {
            get { return autoReconnectDelay; }
            set
            {
                // Stored even before Open. When a client already exists, it is updated at once.
                autoReconnectDelay = value;
                if (rtfClient != null)
                {
                    rtfClient.ConnectionRetryInterval = value;
                }
            }
        }


        /// <summary>
        /// Gets or sets the automatic reconnect max attempts.
        /// </summary>
        /// <value>
        /// The automatic reconnect max attempts.
        /// </value>
        public int  AutoReconnectMaxAttempts
        {
            get { return autoReconnectionMaxAttempts; }
            set
            {
                autoReconnectionMaxAttempts = value;
                if (rtfClient != null)
                {
                    rtfClient.MaxConnectionRetries = value;
                }
            }
        }

        /// <summary>
        /// Initialises the RTF client.
        /// </summary>
        /// <param name="clientType">Type of the client.</param>
        protected virtual void InitialiseRTFClient(ConnectorClientType clientType)
        {

            // A new client replaces any previous one held in this field.
            rtfClient = ConnectorClientFactory.GetInstance().GetConnectorClient(clientType);
         
            rtfClient.OnConnected += OnConnected;
            rtfClient.OnDisconnected += OnDisconnected;
            rtfClient.OnReconnecting += OnReconnecting;
            rtfClient.OnSubscribed += OnSubscribed;
            rtfClient.OnUnsubscribed += OnUnsubscribed;
            // Copies values set before Open, so setting these properties works either before or
            // after Open.
            rtfClient.ConnectionRetryInterval = AutoReconnectDelay;
            rtfClient.MaxConnectionRetries = AutoReconnectMaxAttempts;
            rtfClient.OnError += OnError;

        }

        /// <summary>
        /// Called when connected by the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnConnected(object sender, IConnectorEventArgs e)
        {
            // With no subscribers the notification is dropped, and the client's event data is
            // never passed on.
            if (Connected != null)
            {
                Connected(this, new EventArgs());
            }

        }

        /// <summary>
        /// Called when disconnected by the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnDisconnected(object sender, IConnectorEventArgs e)
        {
            if (Disconnected != null)
            {
                Disconnected(this, new EventArgs());
            }
        }
        /// <summary>
        /// Called when reconnecting based on the Max Connection retries by the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnReconnecting(object sender, IConnectorEventArgs e)
        {
            if (Reconnecting != null)
            {
                Reconnecting(this, new EventArgs());
            }
        }

        /// <summary>
        /// Called when subscribed by the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnSubscribed(object sender, IConnectorEventArgs e)
        {
            if (Subscribed != null)
            {
                // Only the event name from the client's event data is forwarded.
                Subscribed(this, e.EventData.EventName);
            }
        }

        /// <summary>
        /// Called when unsubscribed  by the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected virtual void OnUnsubscribed(object sender, IConnectorEventArgs e)
        {
            if (Unsubscribed != null)
            {
                Unsubscribed(this, e.EventData.EventName);
            }
        }

        /// <summary>
        /// Called when an error occurs from the underlying connector client.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="IConnectorEventArgs" /> instance containing the event data.</param>
        protected void OnError(object sender, IConnectorEventArgs e)
        {
            // This handler is not virtual, unlike the others, so subclasses observe errors only
            // through ErrorRaised.
            if (ErrorRaised != null)
            {
                // Callers receive text with a fixed prefix followed by the event name, not the
                // event args.
                ErrorRaised(this, "Error reported from Connector Client: " + e.EventData.EventName);
            }

        }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <returns>The base URL followed by the server name.</returns>
        protected string GetURL(string serverName)
        {
            // Plain concatenation with no separator added. A BaseURL of "a/b/" with serverName
            // "hub" gives "a/b/hub", while "a/b" gives "a/bhub".
            return BaseURL + serverName;
        }
    }
}

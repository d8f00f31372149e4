using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI.SignalR;

namespace Privatia.BELLALIN.ConnectorAPI
{
    /// <summary>
    /// Enumeration of the possible Real Time Framework connector client types.
    /// </summary>
    public enum ConnectorClientType { SignalRClient,XSocketsClient,RTF}
    /// <summary>
    /// Creates connector clients.
    /// </summary>
    public class ConnectorClientFactory
    {

        /// <summary>
        /// Gets the connector client.
        /// </summary>
        /// <param name="clientType">Type of the client.</param>
        /// <returns>Instance of a SignalR based Connector Client.</returns>
        public IConnectorClient GetConnectorClient(ConnectorClientType clientType)
        {
            // Each call returns a new client instance; none are cached or shared.
            switch (clientType)
            {
                case ConnectorClientType.SignalRClient:
                case ConnectorClientType.RTF:
                    return new SignalRClient();
                case ConnectorClientType.XSocketsClient:
                    return new SignalRClient();
                default:
                    // Reached only for values outside the enum, such as a cast integer, and then
                    // callers get null.
                    return null;
            }

        }


        private static ConnectorClientFactory instance;

        /// <summary>
        /// Private so that GetInstance is the only way to obtain a factory.
        /// </summary>
        private ConnectorClientFactory()
        {
        }

        /// <summary>
        /// Gets the instance of the factory.
        /// </summary>
        /// <returns>The single factory instance.</returns>
        public static ConnectorClientFactory GetInstance()
        {
            // Created on the first call and reused afterwards.
            if (instance == null)
            {
                instance = new ConnectorClientFactory();
            }
            return instance;
        }

    }
}

/*
 * Carries a named connector event: ConnectionEventArgs wraps a ConnectorEventData whose only data
 * is EventName, and ConnectorEventBase is the abstract root that the reflection helpers in
 * ConnectorExtensions work on.
 */
namespace Privatia.BELLALIN.Connector.Common
{
    public class ConnectionEventArgs : IConnectorEventArgs
    {
        /// <summary>
        /// Builds the data object from just a name, so code raising an event needs no separate
        /// ConnectorEventData.
        /// </summary>
        public static ConnectionEventArgs CreateEventArgs(string eventName)
        {
            return new ConnectionEventArgs(new ConnectorEventData(eventName));
        }

        public ConnectorEventData EventData { get; private set; }

        public ConnectionEventArgs(ConnectorEventData data)
        {
            EventData = data;
        }
    }

    public class ConnectorEventData : ConnectorEventBase
    {
        public string EventName { get; set; }

        public ConnectorEventData()
        {
            
        }

        public ConnectorEventData(string eventName)
        {
            EventName = eventName;
        }
    }

    public abstract class ConnectorEventBase
    {
        protected ConnectorEventBase()
        {
            
        }
    }

}

namespace Privatia.BELLALIN.ConnectorAPI
{
    /// <summary>
    /// Used to represent Connection Statuses specfied in the callback type declarations
    /// in the Connector API.
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Connecting
        /// </summary>
        Connecting,
        /// <summary>
        /// Connected
        /// </summary>
        Connected,
        /// <summary>
        /// Disconnecting
        /// </summary>
        Disconnecting,
        /// <summary>
        /// Disconnected
        /// </summary>
        Disconnected,
        /// <summary>
        /// Reconnecting
        /// </summary>
        Reconnecting
        
        
    }
    
}

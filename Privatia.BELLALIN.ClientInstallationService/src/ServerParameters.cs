namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// The update repository URI and the check interval (minutes) sent by the server.
    /// </summary>
    public class ServerParameters
    {
        public string ComponentsRemoteUpdateUri { get; private set; }
        public int CheckUpdatesInterval { get; private set; }

        public ServerParameters(string componentsRemoteUpdateUri, int checkUpdatesInterval)
        {
            ComponentsRemoteUpdateUri = componentsRemoteUpdateUri;
            CheckUpdatesInterval = checkUpdatesInterval;
        }
    }
}

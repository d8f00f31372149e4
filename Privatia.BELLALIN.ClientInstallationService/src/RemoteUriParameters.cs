namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// An update list file and the remote folder that holds it and its MSIs.
    /// </summary>
    public class RemoteUriParameters
    {
        public string XmlFileName { get; private set; }
        public string FolderRemoteUri { get; private set; }

        public RemoteUriParameters(string xmlFileName, string folderRemoteUri)
        {
            XmlFileName = xmlFileName;
            FolderRemoteUri = folderRemoteUri;
        }
    }
}

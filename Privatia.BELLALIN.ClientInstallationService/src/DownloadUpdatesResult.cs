using System.Collections.Generic;

namespace Privatia.BELLALIN.ClientInstallationService
{
    public class DownloadUpdatesResult
    {
        public List<string> DownloadFailuresList { get; set; }
        public bool IsComponentUpdateDownloaded { get; set; }
        public bool IsServiceUpdateDownloaded { get; set; }
    }
}

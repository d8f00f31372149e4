/*
 * Holds the open logs. LocalLog pairs a FileLog with its directory, its ID and a creation
 * timestamp in yyyyMMdd_HHmmss_fff form, and LocalLogs maps IDs to these entries for one
 * application.
 */
using System.Collections.Generic;
using BELLALIN.Frameworks.Logging;

namespace Privatia.BELLALIN.ClientReportingService
{
    public class LocalLog
    {
        public string Path { get; set; }
        public string ID { get; private set; }
        public string Timestamp { get; private set; }
        public FileLog FileLog { get; set; }

        public LocalLog(string path, FileLog fileLog, string id)
        {
            Path = path;
            FileLog = fileLog;
            ID = id;
            Timestamp = System.DateTime.Now.ToString("yyyyMMdd_HHmmss_fff");
        }
    }

    public class LocalLogs : Dictionary<string, LocalLog>
    {
        public LocalLogs() {}
    }
}

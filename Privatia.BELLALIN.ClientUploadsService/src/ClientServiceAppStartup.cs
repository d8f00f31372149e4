using System.Diagnostics;
using System.IO;
using System.Linq;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.ClientUploadsService;
using Privatia.BELLALIN.ConnectorAPI.App;
using BELLALIN.Frameworks.Logging;

namespace Privatia.BELLALIN.ClientUploadsService
{
    /// <summary>
    /// The client logger service starts the client data uploader.
    /// </summary>
    public class ClientServiceAppStartup : IClientServicesApp
    {
        public string Name
        {
            get
            {
                return ("BELLALIN Data Uploader");
            }
        }
        public void Start()
        {
            // Clear default logging facility and attach the debug log instance to logger facilities
            Logger.Instance.LoggingFacility.Clear();
            Logger.Instance.AddFacility(new DebugLog());

            // Get log directory from config and attach the instance
            FileLog fileLog = new FileLog(Path.Combine(AppUtils.GetExpandedEnvironmentValue(System.Configuration.ConfigurationManager.AppSettings["LogsDir"]), "UploadsService\\ClientUploadsService.txt"), 10);
            fileLog.TimeFormatString = "MM/dd/yyyy HH:mm:ss:fff ";
            Logger.Instance.AddFacility(fileLog);

            Logger.Instance.DebugLevel = (global::BELLALIN.Interfaces.Logging.DebugLevelType)System.Enum.Parse(typeof(global::BELLALIN.Interfaces.Logging.DebugLevelType), System.Configuration.ConfigurationManager.AppSettings["Trace Level"] != null ? System.Configuration.ConfigurationManager.AppSettings["Trace Level"] : "7");
            Logger.Instance.PrintDebugLevel = true;
            Logger.Instance.PrintThreadId = true;
            Logger.Instance.PrintProcessId = false;
            Logger.Instance.Prefix = "BELLALINDataUpload: ";

            Logger.Instance.WriteLine(global::BELLALIN.Interfaces.Logging.DebugLevelType.DebugLevel3, "ClientUploadsService started");
            new ClientDataUploader();
        }

        public void Stop()
        {
            Logger.Instance.WriteLine(global::BELLALIN.Interfaces.Logging.DebugLevelType.DebugLevel3, "ClientUploadsService stopped");
        }

    }
}

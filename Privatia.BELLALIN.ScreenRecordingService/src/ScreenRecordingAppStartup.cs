using System.Configuration;
using System.IO;
using System.ServiceModel;
using System.Threading;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Hosts the FFmpegService as the WCF service at AppUtils.GetBaseAddresses(Name) and as the
    /// receiver of the window's recording messages on the TouchPoint connector.
    /// </summary>
    public class ScreenRecordingAppStartup : IClientServicesApp
    {
        private readonly ManualResetEvent _stopEvent;
        private readonly string _windowId;
        private ServiceHost _serviceHost;
        private ScreenRecordingConnectorClient _connectorClient;

        public string Name
        {
            get
            {
                return "ScreenRecordingService";
            }
        }

        public ScreenRecordingAppStartup(ManualResetEvent stopEvent, string windowId)
        {
            _stopEvent = stopEvent;
            _windowId = windowId;
        }

        public void Start()
        {
            Logger.Instance.LoggingFacility.Clear();
            FileLog fileLog = new FileLog(Path.Combine(AppUtils.GetExpandedEnvironmentValue(ConfigurationManager.AppSettings["LogsDir"]), "ScreenRecordingService\\ScreenRecordingService.txt"), 10);
            fileLog.TimeFormatString = "MM/dd/yyyy HH:mm:ss:fff ";
            Logger.Instance.AddFacility(fileLog);
            Logger.Instance.DebugLevel = DebugLevelType.Informational;
            Logger.Instance.PrintDebugLevel = true;
            Logger.Instance.PrintThreadId = true;
            Logger.Instance.Prefix = "ScreenRecordingService: ";
            Logger.Instance.WriteLine(DebugLevelType.Informational, "ScreenRecordingService started for window " + _windowId);

            FFmpegService service = new FFmpegService(_stopEvent, _windowId);
            _serviceHost = new ServiceHost(service, AppUtils.GetBaseAddresses(Name));
            _serviceHost.Open();
            _connectorClient = new ScreenRecordingConnectorClient(service, _windowId);
            _connectorClient.Open(ConfigurationManager.AppSettings["TouchPointConnectorUrl"]);
        }

        public void Stop()
        {
            if (_serviceHost != null)
            {
                _serviceHost.Close();
            }
            _serviceHost = null;
            if (_connectorClient != null)
            {
                _connectorClient.Close();
            }
            Logger.Instance.WriteLine(DebugLevelType.Informational, "ScreenRecordingService stopped");
        }
    }
}

/*
 * Hosts the communicator service. Start configures logging, builds a CommunicatorConnectorClient
 * around the CommunicatorApp created in the constructor, opens the connector connection, and then
 * loads and initialises the plugins. Stop closes that connection. The constructor takes the stop
 * event that CommunicatorApp sets when it is told to exit, so the caller can wait on it between
 * Start and Stop.
 */
using Privatia.BELLALIN.ClientServices.AppControl;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using System;
using System.Linq;
using System.Threading;
using System.Configuration;
using System.IO;

namespace Privatia.BELLALIN.ClientCommunicatorApp
{
    public class ClientServiceAppStartup : IClientServicesApp
    {
        private CommunicatorApp _communicator;
        private CommunicatorConnectorClient _connectorClient;

        public string Name 
        {
            get
            {
                return "BELLALIN Client Communicator App";
            }
        }

        public void Start()
        {
            // Existing logging facilities are cleared first, so the debug log and the file log
            // added below replace whatever was registered before.
            Logger.Instance.LoggingFacility.Clear();
            DebugLog debugLog = new DebugLog();
            Logger.Instance.AddFacility(debugLog);
            FileLog fileLog = new FileLog(Path.Combine(AppUtils.GetExpandedEnvironmentValue(ConfigurationManager.AppSettings["LogsDir"]), "ClientCommunicatorApp\\ClientCommunicatorApp.txt"), 10);
            fileLog.TimeFormatString = "MM/dd/yyyy HH:mm:ss:fff ";
            Logger.Instance.AddFacility(fileLog);
            Logger.Instance.DebugLevel = DebugLevelType.DebugLevel4;
            Logger.Instance.PrintDebugLevel = true;
            Logger.Instance.PrintThreadId = true;
            Logger.Instance.PrintProcessId = false;
            Logger.Instance.Prefix = "ClientCommunicatorApp: ";

            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, "ClientCommunicatorApp started");
            // The client constructor assigns itself to _communicator.ConnectorClient, and the
            // plugin callbacks use that property to publish.
            _connectorClient = new CommunicatorConnectorClient(_communicator);

            try
            {
                //open local connection
                if (ConfigurationManager.AppSettings["TouchPointConnectorUrl"] != null && !ConfigurationManager.AppSettings["TouchPointConnectorUrl"].Contains("%"))
                {
                    // Chosen only when the TouchPointConnectorUrl app setting exists and contains
                    // no percent sign.
                    _connectorClient.Open(ConfigurationManager.AppSettings["TouchPointConnectorUrl"]);
                }
                else
                {
                    // Fallback when that app setting is missing or holds a percent sign.
                    _connectorClient.Open(ClientCommunicatorApp.Properties.Settings.Default.ConnectorUrl);
                }

                // Plugins are loaded only after the connection is opened, so a failure in Open
                // skips plugin initialisation entirely.
                _communicator.Initialise();
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.Error, "Error starting Client Communicator App : " + ex.Message);
                // Nulling the client makes Stop skip Close after a failed start.
                _connectorClient = null;
            }
        }

        public void Stop()
        {
            if(_connectorClient != null)
            {
                _connectorClient.Close();
            }

            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, "Client Communicator App stopped");
        }

        public ClientServiceAppStartup(ManualResetEvent stopEvent)
        {
            _communicator = new CommunicatorApp();
            _communicator.WaitForStopApplicationEvent = stopEvent;
            // At this point _connectorClient is still null, so this call only writes the stopped
            // log line.
            Stop();
        }
    }
}

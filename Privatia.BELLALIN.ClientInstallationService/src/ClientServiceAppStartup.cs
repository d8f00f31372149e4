/*
 * Runs the installation client app. The constructor points a SignalR connector at a URL and loads
 * hubs. Start runs the connector, then opens a WCF host around the shared installer service, then
 * sets up that service's RTF client. Stop stops the RTF client, then the connector, then closes
 * the host.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.ServiceModel;
using System.ServiceProcess;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.Connector.SignalRServer;

namespace Privatia.BELLALIN.ClientInstallationService
{   
    public class ClientServiceAppStartup : IClientServicesApp
    {
        #region Fields
        ServiceHost mServiceHost;
        Startup connectorStarter;
        #endregion

		public string Name
		{
			get { return "ClientInstallationService"; }
		}
		
		/// <summary>
        /// Default constructor
        /// </summary>
        public ClientServiceAppStartup()
        {
            connectorStarter = new Startup();
            // The URL comes from app settings only if it is present and contains no '%'; otherwise
            // the built-in default is used.
            if (ConfigurationManager.AppSettings["InstallationConnectorUrl"] != null && !ConfigurationManager.AppSettings["InstallationConnectorUrl"].Contains("%"))
            {
                connectorStarter.ConnectionURL = ConfigurationManager.AppSettings["InstallationConnectorUrl"];
            }
            else
            {
                connectorStarter.ConnectionURL = Properties.Settings.Default.ConnectorUrl;
            }
            connectorStarter.LogFilePath = "InstallationService\\ClientInstallationConnector.txt";
            connectorStarter.LogPrefix = "InstallationConnector";           
            // HubLoader is a static member, so this loader is shared by every Startup instance.
            Startup.HubLoader = new HubDllLoader();
            Startup.HubLoader.SearchPath = ".\\";
            Startup.HubLoader.GetHubs(Assembly.GetExecutingAssembly().Location); 
        }



        /// <summary>
        /// Starts the application
        /// </summary>
        public void Start()
        {
            connectorStarter.Start();                     

            // Passing an object instance means WCF hosts that one instance for all calls, with
            // base addresses looked up by Name.
            mServiceHost = new ServiceHost(ClientInstallationService.GetInstallerService(), AppUtils.GetBaseAddresses(Name));
            mServiceHost.Open();

            ClientInstallationService.GetInstallerService().InitialiseRTFClient();
        }
        
        
        /// <summary>
        /// Stops and closes the app
        /// </summary>
        public void Stop()
        {
            ClientInstallationService.GetInstallerService().StopRTFClient();
            connectorStarter.Stop();

            // Stop may run without a prior Start, so the host can be null; clearing it afterwards
            // leaves Start to build a fresh host.
            if (mServiceHost != null)
                mServiceHost.Close();
            mServiceHost = null;
        }
    }
}

/*
 * Runs the SIP service. The constructor picks the SignalR connector URL, sets up logging and loads
 * the hubs. Start launches the connector and then opens a WCF host for the SIP service object, and
 * Stop closes both. Stop expects Start to have created the host.
 */
using System;
using System.Configuration;
using System.Reflection;
using System.ServiceModel;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.Connector.SignalRServer;
using Privatia.BELLALIN.SIPServiceHost.Properties;

namespace Privatia.BELLALIN.SIPServiceHost
{
  public class SIPServiceStartup : IClientServicesApp
  {
    private ServiceHost selfHost;
    private Startup connectorStarter;

    public string Name
    {
      get
      {
        return "SIPService";
      }
    }

    public SIPServiceStartup()
    {
      connectorStarter = new Startup();
      // A missing value, or one containing '%' such as "%PORT%", falls back to the ConnectorUrl
      // setting.
      if (ConfigurationManager.AppSettings["SIPConnectorURL"] != null && !ConfigurationManager.AppSettings["SIPConnectorURL"].Contains("%"))
      {
        connectorStarter.ConnectionURL = ConfigurationManager.AppSettings["SIPConnectorURL"];
      }
      else
      {
        connectorStarter.ConnectionURL = Settings.Default.ConnectorUrl;
      }
      Console.WriteLine("Running SignalR server on " + connectorStarter.ConnectionURL);

      connectorStarter.LogFilePath = "SIPService\\SIPConnectorService.txt";
      connectorStarter.LogPrefix = "SIPConnector";

      // HubLoader is set on the Startup type, so it applies beyond this instance; hubs are
      // searched from this assembly's location.
      Startup.HubLoader = new HubDllLoader();
      Startup.HubLoader.SearchPath = ".\\";
      Startup.HubLoader.GetHubs(Assembly.GetExecutingAssembly().Location);
    }

    public void Start()
    {
      try
      {
        connectorStarter.Start();

        // The host is created only on the first Start, with base addresses built from
        // "SIPService/SIPService".
        if (selfHost == null)
        {
          selfHost = new ServiceHost(new SIPService.SIPService(), AppUtils.GetBaseAddresses(Name + "/" + Name));
        }

        selfHost.Open();
      }
      catch (CommunicationException ex)
      {
        Console.WriteLine("An exception occurred: {0}", ex.Message);
        selfHost.Abort();
        throw;
      }
    }

    public void Stop()
    {
      connectorStarter.Stop();
      selfHost.Close();
    }
  }
}

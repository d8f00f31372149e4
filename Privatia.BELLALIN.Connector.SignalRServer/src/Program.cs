/*
 * Runs the connector as a console process: it sets up the shared logger, loads hubs from the
 * configured XML list, starts the server and keeps it running until a line is read from the
 * console.
 */
namespace Privatia.BELLALIN.Connector.SignalRServer
{
    using System;
	using Privatia.BELLALIN.Connector.SignalRServer.Properties;
	using global::BELLALIN.Frameworks.Logging;
	using global::BELLALIN.Interfaces.Logging;
	using Privatia.BELLALIN.Connector.SignalRHubs;

	class Program
    {
        static void Main(string[] args)
        {
			Logger.Instance.Prefix = "BELLALIN.ClientConnectorServer: ";
			Logger.Instance.DebugLevel = DebugLevelType.debug;
			// Because the static loader is set before Start runs, Start skips its own hub search
			// and uses this relative search path instead of the configured one.
			Startup.HubLoader = new XMLHubLoader();
			Startup.HubLoader.SearchPath = "..\\..\\..\\..\\..\\";

			Startup.HubLoader.GetHubs(Settings.Default.HubListXml);
            Startup server = new Startup { ConnectionURL = Settings.Default.ConnectionURL };
            server.Start();

            System.Console.ReadLine();
        }
    }
}

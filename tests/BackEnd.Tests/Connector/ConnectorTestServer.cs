using System;
using System.Collections.Concurrent;
using System.IO;
using Microsoft.Owin.Hosting;
using Privatia.BELLALIN.Connector.SignalRHubs;
using Privatia.BELLALIN.Connector.SignalRServer;
using Xunit;

namespace BackEnd.Tests.Connector
{
    /// <summary>
    /// Starts the connector server in-process as 012 does: its Startup, with the hubs of its hub
    /// list found beside the test assembly.
    /// </summary>
    static class ConnectorTestServer
    {
        static readonly object sync = new object();
        public static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;

        public static IDisposable Start(string url)
        {
            lock (sync)
            {
                if (Startup.HubLoader == null)
                {
                    var loader = new XMLHubLoader { SearchPath = BaseDir };
                    loader.GetHubs(Path.Combine(BaseDir, "HubList.xml"));
                    Startup.HubLoader = loader;
                }
                // The test ports lie in the ephemeral range: a client socket may hold one briefly.
                for (int attempt = 1; ; attempt++)
                {
                    try
                    {
                        return WebApp.Start<Startup>(url);
                    }
                    catch (Exception) when (attempt < 10)
                    {
                        System.Threading.Thread.Sleep(500);
                    }
                }
            }
        }

        public static T Next<T>(this BlockingCollection<T> received, int timeoutMs = 20000)
        {
            Assert.True(received.TryTake(out T item, timeoutMs), "nothing received");
            return item;
        }

        public static void Nothing<T>(this BlockingCollection<T> received, int timeoutMs = 700)
        {
            Assert.False(received.TryTake(out T item, timeoutMs), "received " + item);
        }
    }
}

using System.IO;
using Privatia.BELLALIN.Connector.SignalRHubs;
using Xunit;

namespace BackEnd.Tests.Connector
{
    public class HubLoaderTests
    {
        // Copies of the hub assemblies under names not found in the working directory
        const string EventHubs = "Found.EventHubs";
        const string CommandHubs = "Found.CommandHubs";
        static readonly string Root = Path.Combine(Path.GetTempPath(), "hubloader-" + System.Guid.NewGuid().ToString("N"));
        static readonly string Empty = Path.Combine(Root, "empty");
        static readonly string HubDir = Path.Combine(Root, "hubs");
        static readonly string SearchPath = Empty + ";" + HubDir;

        static HubLoaderTests()
        {
            Directory.CreateDirectory(Empty);
            Directory.CreateDirectory(HubDir);
            File.Copy(Path.Combine(ConnectorTestServer.BaseDir, "Privatia.BELLALIN.ConnectorAPI.App.EventHubs.dll"), Path.Combine(HubDir, EventHubs + ".dll"));
            File.Copy(Path.Combine(ConnectorTestServer.BaseDir, "Privatia.BELLALIN.ConnectorAPI.App.CommandHubs.dll"), Path.Combine(HubDir, CommandHubs + ".dll"));
        }

        [Fact]
        public void XmlHubLoaderFindsTheListedAssembliesAlongTheSearchPath()
        {
            string xml = Path.Combine(Root, "hubs.xml");
            File.WriteAllText(xml, "<UserConfiguration><Hubs><Hub hubAssemblyPath=\"Missing.Hubs.dll\"/><Hub/>"
                + "<Hub hubAssemblyPath=\"" + EventHubs + ".dll\"/></Hubs></UserConfiguration>");

            var hub = Assert.Single(new XMLHubLoader { SearchPath = SearchPath }.GetHubs(xml));
            Assert.Equal(EventHubs, hub.AssemblyName);
            Assert.Equal(Path.GetFullPath(Path.Combine(HubDir, EventHubs + ".dll")), Path.GetFullPath(hub.AssemblyPathName.Replace('\\', '/')));
        }

        [Fact]
        public void HubDllLoaderFindsAnAssemblyAlongTheSearchPath()
        {
            var loader = new HubDllLoader { SearchPath = SearchPath };
            loader.GetHubs("Missing.Hubs.dll");
            var hub = Assert.Single(loader.GetHubs(CommandHubs + ".dll"));
            Assert.Equal(CommandHubs, hub.AssemblyName);
            Assert.StartsWith(HubDir, hub.AssemblyPathName);
        }
    }
}

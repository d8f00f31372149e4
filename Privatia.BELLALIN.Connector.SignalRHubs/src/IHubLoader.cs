/*
 * Contract the two hub loaders implement: set SearchPath, then call GetHubs.
 */
using System.Collections.Generic;

namespace Privatia.BELLALIN.Connector.SignalRHubs
{
    public interface IHubLoader
    {
        string SearchPath { get; set; }
        List<HubConfigData> HubConfigs { get; }
        List<HubConfigData> GetHubs(string source);
    }
}

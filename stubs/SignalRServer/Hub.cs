// Stand-in replacement for the SignalR 2 server (package Microsoft.AspNet.SignalR.Core, not served here).
// Replaces namespaces Microsoft.AspNet.SignalR (Hub, IGroupManager) and Microsoft.AspNet.SignalR.Hubs
// (HubCallerContext, IHubCallerConnectionContext<T>, IClientProxy): only the members the connector parts use.
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Hubs;

namespace Microsoft.AspNet.SignalR
{
    /// <summary>
    /// Base of the hubs. The server creates one instance per invocation and sets Context, Groups and
    /// Clients before the hub method runs.
    /// </summary>
    public abstract class Hub
    {
        public HubCallerContext Context { get; set; }
        public IGroupManager Groups { get; set; }
        public IHubCallerConnectionContext<dynamic> Clients { get; set; }

        /// <summary>Called when a connection ends: stopped by its client, or not heard from for the disconnect timeout.</summary>
        public virtual Task OnDisconnected(bool stopCalled)
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>Group membership of the connections of one hub.</summary>
    public interface IGroupManager
    {
        Task Add(string connectionId, string groupName);
        Task Remove(string connectionId, string groupName);
    }
}

namespace Microsoft.AspNet.SignalR.Hubs
{
    public class HubCallerContext
    {
        public HubCallerContext(string connectionId)
        {
            ConnectionId = connectionId;
        }

        public string ConnectionId { get; private set; }
    }

    public interface IHubCallerConnectionContext<T>
    {
        /// <summary>The connections of the hub in the group, less the excluded ones.</summary>
        T Group(string groupName, params string[] excludeConnectionIds);
    }

    public interface IClientProxy
    {
        /// <summary>Calls client method <paramref name="method"/> on each connection of the proxy.</summary>
        Task Invoke(string method, params object[] args);
    }
}

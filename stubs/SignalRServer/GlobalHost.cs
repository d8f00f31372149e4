// Stand-in replacement for the SignalR 2 server (package Microsoft.AspNet.SignalR.Core, not served here).
// Replaces namespaces Microsoft.AspNet.SignalR (GlobalHost, IDependencyResolver, ConnectionConfiguration,
// HubConfiguration) and Microsoft.AspNet.SignalR.Configuration (IConfigurationManager): only the members
// the connector parts use.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Microsoft.AspNet.SignalR.Configuration;

namespace Microsoft.AspNet.SignalR
{
    public static class GlobalHost
    {
        private static readonly DefaultDependencyResolver resolver = new DefaultDependencyResolver();
        private static readonly IConfigurationManager configuration = new DefaultConfigurationManager();

        /// <summary>Holds the hub types (and other services) the server resolves.</summary>
        public static IDependencyResolver DependencyResolver { get { return resolver; } }

        public static IConfigurationManager Configuration { get { return configuration; } }

        internal static IEnumerable<Type> RegisteredTypes { get { return resolver.RegisteredTypes; } }
    }

    public interface IDependencyResolver
    {
        object GetService(Type serviceType);
        void Register(Type serviceType, Func<object> activator);
    }

    internal class DefaultDependencyResolver : IDependencyResolver
    {
        private readonly ConcurrentDictionary<Type, Func<object>> activators = new ConcurrentDictionary<Type, Func<object>>();

        public object GetService(Type serviceType)
        {
            Func<object> activator;
            return activators.TryGetValue(serviceType, out activator) ? activator() : null;
        }

        public void Register(Type serviceType, Func<object> activator)
        {
            activators[serviceType] = activator;
        }

        public IEnumerable<Type> RegisteredTypes { get { return activators.Keys; } }
    }

    public class ConnectionConfiguration
    {
        /// <summary>Answers GET requests that carry a callback parameter as JSONP.</summary>
        public bool EnableJSONP { get; set; }
    }

    public class HubConfiguration : ConnectionConfiguration
    {
        /// <summary>Sends the exception message of a failed hub method to the caller.</summary>
        public bool EnableDetailedErrors { get; set; }
    }

    internal class DefaultConfigurationManager : IConfigurationManager
    {
        public int DefaultMessageBufferSize { get; set; }
        public int? MaxIncomingWebSocketMessageSize { get; set; }
    }
}

namespace Microsoft.AspNet.SignalR.Configuration
{
    public interface IConfigurationManager
    {
        /// <summary>How many messages are kept for a connection that has not polled them yet.</summary>
        int DefaultMessageBufferSize { get; set; }

        /// <summary>Kept for the callers; this server has no WebSocket transport.</summary>
        int? MaxIncomingWebSocketMessageSize { get; set; }
    }
}

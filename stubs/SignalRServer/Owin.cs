// Stand-in replacement for the OWIN self-host (packages Owin, Microsoft.Owin.Hosting, Microsoft.Owin.Cors and
// the OWIN part of Microsoft.AspNet.SignalR.Core, not served here). Replaces namespaces Owin (IAppBuilder,
// OwinExtensions.MapSignalR, CorsExtensions.UseCors), Microsoft.Owin.Cors (CorsOptions) and
// Microsoft.Owin.Hosting (WebApp): only the members the connector parts use. The host is an HttpListener.
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.AspNet.SignalR;
using Microsoft.Owin.Cors;
using SignalRServer;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
    }

    public static class OwinExtensions
    {
        /// <summary>Serves the registered hubs under /signalr.</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder builder, HubConfiguration configuration)
        {
            builder.Properties[SignalRListener.PathKey] = "/signalr";
            builder.Properties[SignalRListener.ConfigurationKey] = configuration;
            return builder;
        }
    }

    public static class CorsExtensions
    {
        public static IAppBuilder UseCors(this IAppBuilder app, CorsOptions options)
        {
            app.Properties[SignalRListener.CorsKey] = options;
            return app;
        }
    }
}

namespace Microsoft.Owin.Cors
{
    public class CorsOptions
    {
        /// <summary>Any origin, header and method, with credentials.</summary>
        public static CorsOptions AllowAll { get { return new CorsOptions(); } }
    }
}

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        /// <summary>
        /// Creates a TStartup, runs its Configuration(IAppBuilder) and listens on url until the result is
        /// disposed.
        /// </summary>
        public static IDisposable Start<TStartup>(string url)
        {
            var app = new AppBuilder();
            object startup = Activator.CreateInstance(typeof(TStartup));
            MethodInfo configuration = typeof(TStartup).GetMethod("Configuration", new[] { typeof(global::Owin.IAppBuilder) });
            if (configuration == null)
                throw new MissingMethodException(typeof(TStartup).FullName, "Configuration");
            try
            {
                configuration.Invoke(startup, new object[] { app });
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
            var listener = new SignalRListener(app.Properties);
            listener.Start(url);
            return listener;
        }

        private class AppBuilder : global::Owin.IAppBuilder
        {
            public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
        }
    }
}

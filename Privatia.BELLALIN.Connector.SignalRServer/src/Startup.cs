/*
 * Hosts the SignalR hubs on an OWIN web server. Start sets up optional file logging, fills an
 * empty URL from settings, finds hubs when no loader is set, applies the SignalR size limits to
 * GlobalHost and then calls StartAsService. WebApp.Start<Startup> creates a second Startup
 * instance and calls its Configuration method, so that method reads only static state: HubLoader,
 * HubConfiguration and DependencyResolverRegistrations. The running host is kept in the static
 * webAppStart handle so that Stop can dispose it.
 */
namespace Privatia.BELLALIN.Connector.SignalRServer
{
    using System;
	using System.Collections.Generic;
	using Microsoft.AspNet.SignalR;
	using Microsoft.Owin.Cors;
	using Microsoft.Owin.Hosting;
	using Owin;
	using global::BELLALIN.Frameworks.Logging;
	using global::BELLALIN.Interfaces.Logging;
	using Privatia.BELLALIN.ClientServices.AppControl;
	using Privatia.BELLALIN.Connector.SignalRHubs;
	using Privatia.BELLALIN.Connector.SignalRServer.Properties;

	public class Startup : IClientServicesApp
	{
        #region Class constants
		public const int MinSignalRBufferSize = 32;
		private const int DefaultSignalRBufferSize = 100;
		private const int DefaultSignalRMessageSize = 65536;
		#endregion

		#region Public properties
		public string ConnectionURL
		{
			get;
			set;
		}

		public string HubSearchPath
		{
			get;
			set;
		}

		// SignalR
		public int SignalRMessageBufferSize
		{
			get;
			set;
		}

		public int SignalRMaxMessageSize
		{
			get;
			set;
		}

		// Log	
		public bool IsLogFileEnabled
		{
			get;
			set;
		}

		public string LogFilePath
		{
			get;
			set;
		}

		public string LogPrefix
		{
			get;
			set;
		}

		public int MaxLogHistory
		{
			get;
			set;
		}

		public DebugLevelType DebugLevel
		{
			get;
			set;
		}

		public bool LogPrintDebugLevel
		{
			get;
			set;
		}

		public bool LogPrintDebugThreadId
		{
			get;
			set;
		}

		public static IHubLoader HubLoader
		{
			get;
			set;
		}

		/// <summary>
		/// Factories that Configuration adds to GlobalHost's dependency resolver after the hubs are
		/// mapped. This is static because Configuration runs on a different Startup instance.
		/// </summary>
		public static Dictionary<Type, Func<object>> DependencyResolverRegistrations
		{
			get;
			set;
		} = new Dictionary<Type, Func<object>>();

		/// <summary>
		/// An optional ready-made hub configuration. When it is null, Configuration builds one with
		/// JSONP and detailed errors turned on.
		/// </summary>
		public static HubConfiguration HubConfiguration
		{
			get;
			set;
		}

		#endregion

		#region Class Constructors

		/// <summary>
		/// Empty strings mean "unset". Start replaces only an empty ConnectionURL or HubSearchPath
		/// from Settings, so a null value is passed on as it is.
		/// </summary>
		public Startup()
		{
            HubSearchPath = "";
			ConnectionURL = "";
			// SignalR
			SignalRMessageBufferSize = DefaultSignalRBufferSize;
			SignalRMaxMessageSize = DefaultSignalRMessageSize;

			// Log 
			MaxLogHistory = 10;
			DebugLevel = DebugLevelType.informational;
			LogPrintDebugLevel = true;
			LogPrintDebugThreadId = true;
			IsLogFileEnabled = true;
		}

		#endregion

		/// <summary>
		/// Logs the failure, including any inner exception, and then rethrows it so that the caller
		/// still sees the start failure.
		/// </summary>
		public void StartAsService(string connectionURL)
		{
			try
			{
				ConnectionURL = connectionURL;

				Logger.Instance.Write(DebugLevelType.informational, $"StartAsService() Starting Server on {connectionURL}");
				webAppStart = WebApp.Start<Startup>(connectionURL);
				Logger.Instance.Write(DebugLevelType.informational, $"StartAsService() Running Server on {connectionURL}");
			}
			catch (Exception ex)
			{
				Logger.Instance.Write(DebugLevelType.informational, "StartAsService() Error starting Server: " + ex.Message);
				Logger.Instance.Write(ex.StackTrace);
				if (ex.InnerException != null)
				{
					Logger.Instance.Write(DebugLevelType.informational, "StartAsService() Further details: " + ex.InnerException.Message);
					Logger.Instance.Write(ex.InnerException.StackTrace);
				}
				throw;
			}
		}

		/// <summary>
		/// Does nothing if the host was never started.
		/// </summary>
		public void StopAsService()
		{
			if (webAppStart != null)
			{
				Logger.Instance.Write(DebugLevelType.informational, $"StopAsService() Stopping Server {ConnectionURL}");
				webAppStart.Dispose();
			}
		}
        /// <summary>
        /// Handle to the running OWIN host. StartAsService sets it and StopAsService disposes it,
        /// and every instance shares it.
        /// </summary>
        static IDisposable webAppStart = null;

		/// <summary>
		/// WebApp.Start calls this on a new instance, so instance properties such as ConnectionURL
		/// keep their constructor defaults here.
		/// </summary>
		public void Configuration(IAppBuilder app)
		{
			Logger.Instance.Write(DebugLevelType.informational, "Configuring Hubs");

			// Allow the cross domain stuff
			app.UseCors(CorsOptions.AllowAll);

			if (HubLoader != null)
			{
				foreach (var config in HubLoader.HubConfigs)
				{
					// Each loaded hub config registers its classes with the global resolver. When
					// there is no loader, no hub classes are registered here.
					config.RegisterHubClasses(GlobalHost.DependencyResolver, typeof(ConnectorHub));
					Logger.Instance.Write(DebugLevelType.informational, "Added " + config.AssemblyName);
				}
			}

			HubConfiguration hubConfig;
			if (HubConfiguration == null)
			{
				hubConfig = new HubConfiguration();
				hubConfig.EnableJSONP = true;
				hubConfig.EnableDetailedErrors = true;
			}
			else
			{
				hubConfig = HubConfiguration;
			}
			app.MapSignalR(hubConfig);
			// Each factory is registered against its key type on the same global resolver that the
			// hubs use.
			foreach (var kvp in Startup.DependencyResolverRegistrations)
			{
				Type interfaceType = kvp.Key;
				Func<object> objectFactory = kvp.Value;
				GlobalHost.DependencyResolver.Register(interfaceType, objectFactory);
			}
		}

		#region IClientServicesApp
		public string Name
		{
			get
			{
				return "Connector.SignalRServer";
			}
		}
	
		/// <summary>
		/// The order of steps matters. Logging comes first so that later steps are written to the
		/// file, and the GlobalHost sizes must be set before StartAsService starts the host.
		/// </summary>
		public void Start()
		{
			if (IsLogFileEnabled == true)
			{
				if (LogPrefix == null || LogPrefix == "")
					LogPrefix = "BELLALIN.ClientConnectorServer: ";

				if (LogFilePath == null || LogFilePath == "")
					LogFilePath = "ClientConnector.txt";

				// Environment variables in the LogsDir setting are expanded and then joined with
				// the file name. For example, with the default name the file is
				// ClientConnector.txt inside that folder.
				FileLog fileLog = new FileLog(System.IO.Path.Combine(Environment.ExpandEnvironmentVariables(Settings.Default.LogsDir), LogFilePath), MaxLogHistory);
				fileLog.TimeFormatString = "dd/MM/yyyy HH:mm:ss:fff ";
				fileLog.DebugLevel = DebugLevel;
				fileLog.PrintDebugLevel = LogPrintDebugLevel;
				fileLog.PrintThreadId = LogPrintDebugThreadId;
				fileLog.Prefix = LogPrefix;
				Logger.Instance.AddFacility(fileLog);
			}
    
			if (ConnectionURL == "")
			{
				ConnectionURL = Settings.Default.ConnectionURL;
			}

			// This is skipped when a loader is already set, as Program does, and in that case
			// HubSearchPath is ignored.
			if (HubLoader == null)
			{
				Logger.Instance.Write(DebugLevelType.informational, "Finding Hubs in Server Startup");
				HubLoader = new XMLHubLoader();
				// If SearchPath is blank, then load the setting from Settings.Default
				if (HubSearchPath == "")
				{
					HubSearchPath = Environment.ExpandEnvironmentVariables(Settings.Default.HubSearchPath);
					Logger.Instance.Write(DebugLevelType.informational, "Search Path is " + HubSearchPath);
				}
				HubLoader.SearchPath = HubSearchPath;
				HubLoader.GetHubs(Settings.Default.HubListXml);
				Logger.Instance.Write(DebugLevelType.informational, "Found " + HubLoader.HubConfigs.Count + " Hubs");
			}

			// These GlobalHost settings apply to the whole process and take effect for the host
			// that is started next.
			GlobalHost.Configuration.DefaultMessageBufferSize = SignalRMessageBufferSize;
			GlobalHost.Configuration.MaxIncomingWebSocketMessageSize = SignalRMaxMessageSize;
			StartAsService(ConnectionURL);
        }

		public void Stop()
		{
			StopAsService();
		}
		#endregion
	}
}

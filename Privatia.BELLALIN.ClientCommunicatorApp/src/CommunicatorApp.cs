/*
 * Loads communicator plugins from a Communicators subfolder, keys them by ApplicationName, and
 * relays their events to the connector. Initialise wires each plugin's log, presence, group,
 * connection and in-call callbacks to publish through ConnectorClient, which the
 * CommunicatorConnectorClient constructor assigns. Requests from the connector call the public
 * methods by application name to configure a plugin, start or stop contact update streaming,
 * publish contact pages or change presence. Contact lists longer than MaxContactsPerPublish are
 * sent as several page parts. ExitCommunicator closes every plugin and sets
 * WaitForStopApplicationEvent, which releases the main thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Policy;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientCommunicatorLib;
using Privatia.BELLALIN.KeepAliveManager;
using System.Threading;
using Privatia.BELLALIN.ClientCommunicatorApp.Properties;

namespace Privatia.BELLALIN.ClientCommunicatorApp
{
    public class CommunicatorApp
    {
        /// <summary>
        /// Keyed by each plugin's ApplicationName, which every request from the connector uses to
        /// pick a plugin.
        /// </summary>
        private Dictionary<string, ICommunicator> _communicators = new Dictionary<string, ICommunicator>();
        /// <summary>
        /// Upper bound on the number of contacts in one published message, read once from settings.
        /// </summary>
        private readonly int _maxContactsPerPublish;

        public List<ICommunicator> Communicators
        {
            get
            {
                // ToList builds a new list, so callers get a snapshot rather than the dictionary's
                // live values.
                return _communicators.Values.ToList();
            }
        }

        public ManualResetEvent WaitForStopApplicationEvent { get; set; }

        public CommunicatorConnectorClient ConnectorClient { get; set; }

        public CommunicatorApp()
        {
            _maxContactsPerPublish = Settings.Default.MaxContactsPerPublish;
            // Subscribes so that a keep-alive close request shuts the plugins down;
            // ExitCommunicator removes this handler again.
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(null).CloseApplications += ExitCommunicator;
        }

        internal void Initialise()
        {
            LoadCommunicators();


            // Each plugin is set up inside its own try, so a failing plugin is logged and the
            // remaining plugins are still initialised.
            foreach (ICommunicator communicator in _communicators.Values)
            {
                try
                {
                    // Plugins report the level as a string, and it is parsed into DebugLevelType
                    // for the logger.
                    communicator.LogMessageRaised = (comm, level, message) =>
                    {
                        DebugLevelType debugLevel = DebugLevelType.DebugLevel4;
                        Enum.TryParse<DebugLevelType>(level, out debugLevel);
                        Logger.Instance.WriteLine(debugLevel, string.Format("Error raised by {0} plugin: {1}", comm.ApplicationName, message));
                    };

                    communicator.PresenceUpdated = (comm) =>
                    {
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("{0} Presence change: {1}", comm.ApplicationName, comm.Presence));
                        // Callbacks can fire before a connector client is attached, so each one
                        // checks ConnectorClient before publishing.
                        if (ConnectorClient != null)
                        {
                            ConnectorClient.PublishPresence(comm.ApplicationName, comm.Presence);
                        }
                    };

                    communicator.GroupUpdated = (comm) =>
                    {
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("{0} Group change", comm.ApplicationName));
                        if (ConnectorClient != null)
                        {
                            ConnectorClient.PublishGroupUpdate(comm.ApplicationName, comm.Groups);
                        }
                    };

                    communicator.ConnectionUpdated = (comm) =>
                        {
                            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("{0} available is {1}", comm.ApplicationName, comm.IsApplicationAvailable));

                            if(ConnectorClient != null)
                            {
                                // An available application republishes its presence, and an
                                // unavailable one is reported as exited with its last presence.
                                if(comm.IsApplicationAvailable)
                                {
                                    ConnectorClient.PublishPresence(comm.ApplicationName, comm.Presence);
                                }
                                else
                                {
                                    ConnectorClient.PublishClientExited(comm.ApplicationName, comm.Presence);
                                }
                            }
                        };

                    communicator.InCallStatusUpdated = (comm) =>
                    {
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("{0} In Call Status changed to {1}", comm.ApplicationName, comm.InCall));
                        if (ConnectorClient != null)
                        {
                            ConnectorClient.PublishInCallStatusUpdate(comm.ApplicationName, comm.InCall);
                        }
                    };
                    
                    // The callbacks are assigned before Initialise, so events the plugin raises
                    // during its own start-up are already handled.
                    communicator.Initialise();

                    if (communicator.IsApplicationAvailable)
                    {
                        Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Found Communicator plugin, Identity is {0}", communicator.ApplicationName));
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Error initialising Communicator: " + ex.Message);
                }
            }
        }

        internal void InitialisePostLogin(string name, string agentId, object config)
        {
            // An unknown name makes the dictionary indexer throw KeyNotFoundException, and the
            // exception reaches the caller.
            ICommunicator communicator = _communicators[name];
            if (communicator != null)
            {
                // Passes on the agent id and configuration received in the EnableCommunicator
                // command.
                communicator.InitialiseWithConfig(agentId, config);
            }
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Initialised {0} for {1}", communicator.ApplicationName, agentId));
        }

        public void StartSendingUpdates(string name)
        {
            ICommunicator communicator = _communicators[name];
            if (communicator != null)
            {
                // A list up to the limit goes out as one complete page with both neighbour flags
                // false; a longer list is split into parts.
                if (communicator.Contacts.Count <= _maxContactsPerPublish)
                {
                    ConnectorClient.PublishNewContactPage(communicator.ApplicationName, communicator.Contacts, false, false);
                }
                else
                {
                    PublishContactPageInParts(communicator);
                }
                // The callback is hooked only after the full list is published, so the receiver
                // gets the baseline before any incremental updates.
                communicator.ContactsUpdated = ContactsUpdated;
            }
        }

        public void StopSendingUpdates(string name)
        {
            ICommunicator communicator = _communicators[name];
            if (communicator != null)
            {
                // Clearing the callback stops incremental contact updates for this plugin.
                communicator.ContactsUpdated = null;
            }
        }

        public void GetContactsPage(string name)
        {
            ICommunicator communicator = _communicators[name];
            if (communicator != null)
            {
                // Uses the same paging rule as StartSendingUpdates but does not hook incremental
                // updates.
                if (communicator.Contacts.Count <= _maxContactsPerPublish)
                {
                    ConnectorClient.PublishNewContactPage(communicator.ApplicationName, communicator.Contacts, false, false);
                }
                else
                {
                    PublishContactPageInParts(communicator);
                }
            }
        }

        public void UpdateAgentPresence(string name, List<string> status)
        {
            ICommunicator communicator = _communicators[name];
            if (communicator != null)
            {
                // The status list is handed to the plugin unchanged.
                communicator.SetPresence(status);
            }
        }

        public void ExitCommunicator()
        {
            // Every plugin is closed before the stop event is set, so the main thread resumes only
            // after all Close calls have returned.
            foreach (ICommunicator communicator in _communicators.Values)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Calling Close() on " + communicator.ApplicationName));
                communicator.Close();
            }
            WaitForStopApplicationEvent.Set();

            // Unsubscribing keeps a later keep-alive close request from calling this method again
            // on this instance.
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(null).CloseApplications -= ExitCommunicator;
        }

        private void LoadCommunicators()
        {
            try
            {
                // Plugins are searched for in a Communicators folder next to the executing
                // assembly, and the temporary domain uses that assembly's folder as its base.
                string appPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string appBase = Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().Location);

                var loaderDomain = new AppDomainSetup();
                loaderDomain.PrivateBinPath = appPath;
                loaderDomain.ApplicationBase = appPath;
                loaderDomain.LoaderOptimization = LoaderOptimization.MultiDomainHost;
                loaderDomain.DisallowCodeDownload = true;
                loaderDomain.DisallowBindingRedirects = false;

                // Create the temp domain for Plugin assemlie discovery
                AppDomain tempDomain = AppDomain.CreateDomain("Communicators", null, loaderDomain);

                // PluginLoader derives from MarshalByRefObject, so this returns a proxy, and the
                // assemblies it scans are loaded in the temporary domain.
                PluginLoader loader = (PluginLoader)tempDomain.CreateInstanceAndUnwrap(appBase, typeof(PluginLoader).FullName);

                // Find Communicator plugin
                loader.LoadPlugin(typeof(ICommunicator).Name, appPath + @"\Communicators");

                // Each discovered type is instantiated here through its public parameterless
                // constructor. A duplicate ApplicationName makes Add throw; the catch below logs
                // it, and the types after it are not added.
                foreach (var pluginType in loader.LoadedTypes)
                {
                    ICommunicator comm = Activator.CreateInstance(pluginType) as ICommunicator;
                    _communicators.Add(comm.ApplicationName, comm);
                }

                // Unload
                AppDomain.Unload(tempDomain);
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Error Loading Communicators: " + ex.Message);
            }

        }

        private void PublishContactPageInParts(ICommunicator communicator)
        {
            // With a limit of 100 and 250 contacts, the loop sends 0–99 (previous false, following
            // true) and then 100–199 (both true), leaving startIndex at 200. The tail below then
            // sends 200–249 with previous true and following false.
            int startIndex = 0;
            int totalCount = communicator.Contacts.Count;
            while (startIndex + _maxContactsPerPublish <= totalCount)
            {
                ConnectorClient.PublishNewContactPagePart(communicator.ApplicationName, communicator.Contacts.GetRange(startIndex, _maxContactsPerPublish), startIndex != 0, (startIndex + _maxContactsPerPublish < totalCount));

                startIndex += _maxContactsPerPublish;
            }

            // With exactly 200 contacts, the loop's second part already has following false, and
            // no tail is sent.
            if (startIndex < totalCount)
            {
                ConnectorClient.PublishNewContactPagePart(communicator.ApplicationName, communicator.Contacts.GetRange(startIndex, totalCount - startIndex), true, false);
            }
        }


        private void ContactsUpdated(ICommunicator comm, ContactUpdateEventArgs update)
        {
            // Each changed contact is logged on its own line, but the whole batch is published as
            // one message.
            foreach (Contact contact in update.Contacts)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel4, string.Format("Contact Update from {0}: Name: {1}; Presence: {2}; Update Type: {3}", comm.ApplicationName, contact.DisplayName, contact.Presence, update.Operation));
            }

            if (ConnectorClient != null)
            {
                // The operation enum is sent as its name string.
                ConnectorClient.PublishContactUpdate(comm.ApplicationName, update.Contacts, update.Operation.ToString());
            }
        }
    }
}

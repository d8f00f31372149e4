using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using Microsoft.Win32;
using Privatia.BELLALIN.ClientServices.AppControl;
using Privatia.BELLALIN.Connector.Common;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using System.Timers;
using System.Configuration;

namespace Privatia.BELLALIN.ClientInstallationService
{
    public class ClientServicesUpdater
    {
        /// <summary>
        /// Held for the whole private CheckForUpdates pass, so a timer tick and a direct call such
        /// as AreUpdatesRequired cannot download into the same folder at the same time.
        /// </summary>
        private object mDownloadingComponentUpdatesLock = new object();
        /// <summary>
        /// Its Elapsed event runs the full check; the period is set in the constructor from
        /// settings and reset by SetServerRemoteParameters, which also locks on this object.
        /// </summary>
        private System.Timers.Timer mCheckForUpdatesTimer;
        /// <summary>
        /// Minutes value last received in SetServerRemoteParameters; the timer interval itself is
        /// assigned from the settings helper's return value, not from this field.
        /// </summary>
        private int mCheckUpdatesInterval = 50;
        /// <summary>
        /// Base URI of the remote update folder. An empty value stops CheckForUpdates from doing
        /// anything, and its text is removed from folder URIs in GetLocalDirectoryPath, so every
        /// folder URI must contain it.
        /// </summary>
        private string mComponentsRemoteUpdateUri = "";
        /// <summary>
        /// Overwritten on every read of ServiceRemoteUpdateUri, so it only holds the last computed
        /// value.
        /// </summary>
        private string mServiceRemoteUpdateUri = "";
        /// <summary>
        /// The public InstallUpdates installs only while this is 0; any other value makes it skip
        /// installation.
        /// </summary>
        private int mServerDownloadInstallMode;
        /// <summary>
        /// Root of all downloads: the 32-bit Program Files folder from the PROGRAMFILES(X86)
        /// variable, or the Program Files special folder when that variable is not set, followed by
        /// CompanyName and DownloadsFolder.
        /// </summary>
        private string mLocalDownloadPath = Path.Combine(
                            Environment.GetEnvironmentVariable("PROGRAMFILES(X86)") ?? Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
                                                     CompanyName,
                                                     DownloadsFolder);
        /// <summary>
        /// Passed to StopServiceWithCmdSync as the wait between checks, together with
        /// maxServiceStopAttempts, before an MSI for a listed service runs.
        /// </summary>
        private const int serviceStoppedCheckInterval = 5000;
        private const int maxServiceStopAttempts = 2;
        /// <summary>
        /// Taken by SetComponentUpdateStatus and GetComponentsUpdateStatus around every access to
        /// mComponentsUpdateStatus.
        /// </summary>
        private object updateComponentLockObject = new object();
        /// <summary>
        /// Maps a component key (file name with the folder and ".msi" removed) to its latest status
        /// string; the default comparer is case-sensitive, so "Comp" and "comp" would be separate
        /// entries.
        /// </summary>
        private Dictionary<string, string> mComponentsUpdateStatus = new Dictionary<string, string>();
        private object lockLogObj = new object();
        /// <summary>
        /// Created first in the constructor because every later step logs through it; it is also
        /// handed to WindowsServiceManager and ProcessManager.
        /// </summary>
        private FileLog mfileLog;
        /// <summary>
        /// Taken whenever this class appends to either failure list; the property setters can still
        /// swap the lists for new ones.
        /// </summary>
        private object installFailuresListLockObject = new object();
        /// <summary>
        /// Component names without ".msi" whose install failed; every download failure and every
        /// unparseable manifest version is also added here. Entries are only appended, so a
        /// component failing on several checks appears several times.
        /// </summary>
        private List<string> _InstallFailuresList = new List<string>();
        /// <summary>
        /// Component names without ".msi" whose download failed or whose manifest version could not
        /// be parsed.
        /// </summary>
        private List<string> _downloadFailuresList = new List<string>();
        /// <summary>
        /// Returns the live dictionary, not a copy, and does not take updateComponentLockObject.
        /// </summary>
        internal Dictionary<string, string> ComponentsUpdateStatus
        {
            get{ return mComponentsUpdateStatus;}
        }
        public string LocalDownloadPath
        {
            get { return mLocalDownloadPath; }
        }
        public int CheckUpdatesInterval
        {
            get { return mCheckUpdatesInterval; }
            set { mCheckUpdatesInterval = value; }
        }
        public string ComponentsRemoteUpdateUri
        {
            get { return mComponentsRemoteUpdateUri; }
            set { mComponentsRemoteUpdateUri = value; }
        }

        public int ServerDownloadInstallMode
        {
            get { return mServerDownloadInstallMode; }
            set { mServerDownloadInstallMode = value; }
        }

        public string ServiceRemoteUpdateUri
        {
            get 
            {
                // Recomputed on every read from ComponentsRemoteUpdateUri, so it follows later
                // changes to the base; a base ending in a slash gets the service folder as a
                // subfolder, while a base without one has its last segment replaced when later
                // combined through new Uri.
                mServiceRemoteUpdateUri = ComponentsRemoteUpdateUri + "ClientInstallationService/";
                return mServiceRemoteUpdateUri;
            }
        }

        /// <summary>
        /// Exposes the live list; callers that read it while a check runs see appends as they
        /// happen.
        /// </summary>
        public List<string> InstallFailuresList 
        {
            get 
            { 
                return _InstallFailuresList; 
            }
            set
            {
                _InstallFailuresList = value;
            }
        }
        public List<string> DownloadFailuresList
        {
            get
            {
                return _downloadFailuresList;
            }
            set
            {
                _downloadFailuresList = value;
            }
        }
        /// <summary>
        /// Used in LocalDownloadPath as one path segment below Program Files.
        /// </summary>
        public const string CompanyName = "Privatia";
        public const string DownloadsFolder = "TouchPointDownloads";
        public const string InstallLogsFolderName = "InstallationLogs";
        public const string ClientInstallationServiceStr = "BELLALINClientInstallationService";
        public const string ClientInstallationServiceFolderStr = "ClientInstallationService";
        /// <summary>
        /// ConfigXml carries the same file name, so both constants refer to the service manifest.
        /// </summary>
        public const string ClientInstallationServiceXml = "ClientInstallationService.xml";
        public const string ConfigXml = "ClientInstallationService.xml";
        public const string ClientServicesXml = "ClientServices.xml";
        /// <summary>
        /// The status strings below are what SetComponentUpdateStatus stores and publishes;
        /// CheckingForUpdateStr has the same text as VerifyingStr, so receivers cannot tell them
        /// apart.
        /// </summary>
        private const string VerifyingStr = "Verifying";
        private const string UpToDateStr = "UpToDate";
        private const string CheckingForUpdateStr = "Verifying";
        private const string DownloadingUpdateStr = "Downloading";
        private const string DownloadedStr = "Downloaded";
        private const string DownloadedFailedStr = "DownloadFailed";
        private const string InstallingUpdateStr = "Installing";
        private const string UpdateInstalledStr = "Installed";
        private const string InstalledFailedStr = "InstallFailed";
        private const string TryingToConnectStr = "Connecting";
        public const string ServiceIsUpStr = "ServiceIsUp";
        /// <summary>
        /// Appended to every msiexec command line when the Release602 bit is set; the leading and
        /// trailing spaces keep it apart from neighbouring arguments.
        /// </summary>
        private const string Keep602ProductPropertyStr = " CC_KEEPLEGACY602=\"Yes\" ";
        /// <summary>
        /// Components whose Windows service is stopped before their MSI runs; the key is the
        /// manifest codebase without ".msi", compared case-sensitively, and the value is the
        /// service name.
        /// </summary>
        private readonly Dictionary<string, string> componentsServices = new Dictionary<string, string>()
        {
            { "CCSPSIPService", "CCSPSIPService"},
            { "BELLALINClientUploadsService", "BELLALINClientUploadsService"},
            { "BELLALINClientReportingService", "BELLALINClientReportingService"},
            { "BELLALINTouchPointConnector", "BELLALINTouchPointConnector" }
        };
        /// <summary>
        /// Components whose running process is killed with taskkill before install; this table is
        /// consulted only when no service entry matched the component name.
        /// </summary>
        private readonly Dictionary<string, string> componentsProcesses = new Dictionary<string, string>()
        {
            { "BELLALINScreenRecordingService", "Privatia.BELLALIN.ScreenRecordingService"},
            { "BELLALINClientTrayApp", "Privatia.BELLALIN.ClientTrayApp"},
            { "BELLALINClientCommunicator", "Privatia.BELLALIN.ClientCommunicatorApp" }
        };

        /// <summary>
        /// May be null; statuses are then stored in the dictionary but never published.
        /// </summary>
        private IConnectorClient _RtfClient;

        /// <summary>
        /// Order matters here: the log exists before anything logs, the base URI is loaded before
        /// the service folder is cleared, and the timer starts last, after the connector client is
        /// assigned, so the first tick can already publish statuses.
        /// </summary>
        public ClientServicesUpdater(IConnectorClient rtfClient)
        {
            mfileLog = new FileLog(Path.Combine(AppUtils.GetExpandedEnvironmentValue(System.Configuration.ConfigurationManager.AppSettings["LogsDir"]),
                                   @"InstallationService\ClientInstallationService.txt"), 10);
            mfileLog.DebugLevel = DebugLevelType.Verbose;
            mfileLog.TimeFormatString = @"MM/dd/yyyy HH:mm:ss:fff ";
            mfileLog.PrintThreadId = true;
            mfileLog.PrintProcessId = true;

            int checkInterval = 0;
            // When the settings hold no valid interval, 1 is used and converted by the settings
            // helper; SetServerRemoteParameters logs this same kind of value as minutes.
            if (!ClientServicesUpdaterAppConfigSettings.GetCheckUpdatesInterval(ref checkInterval))
            {
                checkInterval = 1;
            }
            mCheckForUpdatesTimer = new System.Timers.Timer(ClientServicesUpdaterAppConfigSettings.GetIntervalMilliseconds(checkInterval));
            // System.Timers.Timer raises Elapsed on thread pool threads and repeats by default, so
            // a long check can overlap the next tick; the download lock in the private
            // CheckForUpdates keeps such passes in sequence.
            mCheckForUpdatesTimer.Elapsed += new ElapsedEventHandler(CheckForUpdates);
            ComponentsRemoteUpdateUri = ClientServicesUpdaterAppConfigSettings.GetServerRemoteUri();
            // ServiceRemoteUpdateUri always ends with the service folder name, so it is never
            // empty and this deletion runs on every construction.
            if (!String.IsNullOrEmpty(ServiceRemoteUpdateUri))
            {
                // Removes .xml, .msi and .exe files left in the service download folder; because
                // the local service manifest goes too, the next check compares server versions
                // against the registry through DownloadNewUpdates.
                DeleteFilesFromDirectory(Path.Combine(LocalDownloadPath, ClientInstallationServiceFolderStr));
            }
            _RtfClient = rtfClient;
            mCheckForUpdatesTimer.Start();
        }

        /// <summary>
        /// Locked on the timer so two calls cannot interleave; the download lock is not taken, so a
        /// running check keeps the URI it already read. The new base URI is stored both in memory
        /// and in settings, and the timer is reset only when the stored interval cannot be read or
        /// differs, for example stored 60 with 30 received stores 30 and resets, while 60 received
        /// leaves the timer running.
        /// </summary>
        public void SetServerRemoteParameters(ServerParameters serverParams)
        {
            lock (mCheckForUpdatesTimer)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.ServerRemoteParameters(): ComponentsRemoteUpdateUri = " + 
                                                 serverParams.ComponentsRemoteUpdateUri + "; " +
                                                 "checkUpdatesInterval = " + serverParams.CheckUpdatesInterval.ToString());
                ComponentsRemoteUpdateUri = serverParams.ComponentsRemoteUpdateUri;
                ClientServicesUpdaterAppConfigSettings.SetServerRemoteUri(serverParams.ComponentsRemoteUpdateUri);

                int currentCheckUpdatesInterval = 0;
                if (!ClientServicesUpdaterAppConfigSettings.GetCheckUpdatesInterval(ref currentCheckUpdatesInterval) || currentCheckUpdatesInterval != serverParams.CheckUpdatesInterval)
                {
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.ServerRemoteParameters(): Resetting Check Updates timer to new interval: " + 
                                                     serverParams.CheckUpdatesInterval.ToString() + " minutes");
                    CheckUpdatesInterval = serverParams.CheckUpdatesInterval;
                    // SetCheckUpdatesInterval both stores the minutes and returns the milliseconds
                    // that become the new timer interval.
                    mCheckForUpdatesTimer.Interval = ClientServicesUpdaterAppConfigSettings.SetCheckUpdatesInterval(serverParams.CheckUpdatesInterval);
                    // Stop followed by Start restarts the countdown from the new interval instead
                    // of continuing the old one.
                    mCheckForUpdatesTimer.Stop();
                    mCheckForUpdatesTimer.Start();
                }
            }
        }

        public string GetServiceVersion()
        {
            Version serviceVersion = new Version("0.0.0.0");
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetServiceVersion() for CCClientService");
                string xmlFileUri = new Uri(new Uri(ServiceRemoteUpdateUri), ClientInstallationServiceXml).ToString();
                XmlNodeList componentsToUpdateList = GetComponentsToUpdateList(xmlFileUri);
                if (componentsToUpdateList == null)
                {
                    return serviceVersion.ToString();
                }
                foreach (XmlNode componentNode in componentsToUpdateList)
                {
                    // Every object node needs a codebase attribute; when it is missing,
                    // GetNamedItem returns null and reading Value throws.
                    string componentCodebase = componentNode.Attributes.GetNamedItem("codebase", String.Empty).Value;
                    // Uses the first entry whose codebase contains the service name, so another
                    // MSI whose name merely contains it would match too if listed earlier.
                    if(componentCodebase.Contains(ClientInstallationServiceStr))
                    {
                        // The name without ".msi" is matched as a DisplayName prefix in the
                        // registry by RetrieveLocalComponentVersion.
                        string componentName = componentCodebase.Replace(".msi", String.Empty);
                        string componentUpdateVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                        serviceVersion = RetrieveLocalComponentVersion(componentName, componentUpdateVersionStr);
                        break;
                    }
                }
            return serviceVersion.ToString();
        }

        /// <summary>
        /// Elapsed handler for the timer; it only brackets the parameterless check with start and
        /// finish log lines.
        /// </summary>
        public void CheckForUpdates(Object sender, EventArgs e)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(): **************** Start Timer Activated Check");
            CheckForUpdates();
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(): **************** Finished Timer Activated Check");
        }

        /// <summary>
        /// Runs the full check for one manifest, including downloads, and reports the download flag
        /// of that pass; ComponentsRemoteUpdateUri is reloaded from settings first when empty.
        /// </summary>
        public bool AreUpdatesRequired(UpdateType clientUpdateType)
        {
            string filenameStr = "";
            string remoteStr = "";
            if (String.IsNullOrEmpty(ComponentsRemoteUpdateUri))
            {
                ComponentsRemoteUpdateUri = ClientServicesUpdaterAppConfigSettings.GetServerRemoteUri();
            }

            // ServiceUpdate checks the service subfolder and its manifest; every other UpdateType
            // checks the base folder with ClientServices.xml.
            if (clientUpdateType == UpdateType.ServiceUpdate)
            {
                remoteStr = ServiceRemoteUpdateUri;
                filenameStr = ClientInstallationServiceXml;
            }
            else
            {
                remoteStr = ComponentsRemoteUpdateUri;
                filenameStr = ClientServicesXml;
            }

            return CheckForUpdates(remoteStr, filenameStr);
        }

        /// <summary>
        /// Checks the service manifest before the components manifest, each in its own locked pass.
        /// </summary>
        public void CheckForUpdates()
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates()");
            if (String.IsNullOrEmpty(ComponentsRemoteUpdateUri))
            {
                ComponentsRemoteUpdateUri = ClientServicesUpdaterAppConfigSettings.GetServerRemoteUri();
            }
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(): ComponentsRemoteUpdateUri is " + ComponentsRemoteUpdateUri);

            // When settings also give no base URI, nothing is checked, which avoids building
            // relative URIs that the Uri constructor would reject.
            if (!String.IsNullOrEmpty(ComponentsRemoteUpdateUri))
            {
                CheckForUpdates(ServiceRemoteUpdateUri, ClientInstallationServiceXml);
                CheckForUpdates(ComponentsRemoteUpdateUri, ClientServicesXml);
            }
        }

        /// <summary>
        /// Returns the download flag from the comparison step; false when the server manifest
        /// cannot be read.
        /// </summary>
        private bool CheckForUpdates(string folderRemoteUri, string xmlFileName)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(). Component folder URI: " + folderRemoteUri);
            bool bDownloaded = false;
            
            lock (mDownloadingComponentUpdatesLock)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(). Starting checking for updates");
                // The local manifest lives in the folder that mirrors this remote folder; for the
                // base folder itself that is LocalDownloadPath.
                string xmlFilePathStr = Path.Combine(GetLocalDirectoryPath(folderRemoteUri), xmlFileName);
                string serverXmlFileUri = new Uri(new Uri(folderRemoteUri), xmlFileName).ToString();
                XmlNodeList serverComponentsToUpdateList = GetComponentsToUpdateList(serverXmlFileUri);
                if (serverComponentsToUpdateList != null)
                {
                    // A local manifest means an earlier pass downloaded something, so server
                    // versions are compared with it; without one, they are compared with the
                    // versions the registry reports as installed.
                    if (File.Exists(xmlFilePathStr))
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(). Local xml exists. Comparing versions and downloading new components if needed");
                        XmlNodeList localComponentsToUpdateList = GetComponentsToUpdateList(xmlFilePathStr);
                        bDownloaded = CompareVersionsAndDownloadNewComponentsIfNeeded(serverComponentsToUpdateList, localComponentsToUpdateList, folderRemoteUri);
                    }
                    else
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(). Downloading new components updates...");
                        bDownloaded = DownloadNewUpdates(serverComponentsToUpdateList, folderRemoteUri);
                    }

                    // The local manifest is refreshed only after a download or an already-present
                    // MSI, so it keeps describing the versions last fetched and becomes the
                    // baseline for the next pass.
                    if (bDownloaded)
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdates(). Downloading and replacing xml file");
                        DownloadAndReplaceFile(folderRemoteUri, xmlFileName);
                    }
                }
            }

            return bDownloaded;
        }

        /// <summary>
        /// Turns a WebException into false; any other exception, such as a file system error,
        /// reaches the caller.
        /// </summary>
        public bool DownloadAndReplaceFile(string folderRemoteUri, string fileName)
        {
            string localDownloadDirectory = GetLocalDirectoryPath(folderRemoteUri);
            string localPath = Path.Combine(localDownloadDirectory, fileName);
            try
            {
                // localPath is built from the same local directory, so the file lands in the
                // folder that mirrors folderRemoteUri.
                return DownloadAndReplaceFileLocally(folderRemoteUri, fileName, localDownloadDirectory, localPath);
            }
            catch (WebException)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true after a successful download; a WebException is logged and rethrown, so this
        /// method never returns false itself.
        /// </summary>
        public bool DownloadAndReplaceFileLocally(string folderRemoteUri, string fileName, string localDownloadDirectory, string localPath)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadAndReplaceFileLocally(): Download file: " +
                                             fileName + " from " + folderRemoteUri + " to " + localPath);
            var webclient = new System.Net.WebClient();

            if (File.Exists(localPath))
            {
                try
                {
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadAndReplaceFileLocally(): Deleting file from " +
                                                     folderRemoteUri + " to " + localPath);
                    // The old copy is removed before downloading, so if the download below fails
                    // no earlier copy of the file remains at localPath; a failed delete is only
                    // logged.
                    File.Delete(localPath);
                }
                catch (Exception ex)
                {
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadAndReplaceFile(): Deleting file " + localPath 
                                                     + " failed. Exception: " + ex.Message);
                }
            }

            bool downloaded = false;
            try
            {
                webclient.DownloadFile(new Uri(new Uri(folderRemoteUri), fileName).ToString(), localPath);
                downloaded = true;
            }
            catch (WebException ex)
            {
                LogWrite(DebugLevelType.Error, "ClientServicesUpdater.DownloadAndReplaceFile(): Error on file download. File doesn't exist on the server. " +
                                               "WebException: " + ex.Message);
                // Rethrown so that DownloadAndReplaceFile can report the failure as false.
                throw ex;
            }
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadAndReplaceFile(): Download successfull");
            return downloaded;
        }

        /// <summary>
        /// For each server entry with a non-empty version, downloads when no local entry has the
        /// same codebase (case-insensitive), when the versions differ in either direction, or when
        /// they match but the registry shows nothing installed and the MSI is not in the download
        /// folder. Otherwise the status is Downloaded when the MSI is present, else UpToDate. The
        /// returned flag is overwritten per component and not set by the UpToDate branch, so it
        /// reflects the last component that reached a download decision.
        /// </summary>
        private bool CompareVersionsAndDownloadNewComponentsIfNeeded(XmlNodeList serverComponentsToUpdateList, XmlNodeList localComponentsToUpdateList, string folderRemoteUri)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded: Number of components to update in the list is " + localComponentsToUpdateList.Count.ToString());
            // Example: component A downloads successfully (true), then component B's download
            // fails (false), so false is returned and the local manifest is not refreshed.
            bool bDownloaded = false;
            foreach (XmlNode componentNode in serverComponentsToUpdateList)
            {
                // A missing version attribute throws here and ends the pass for the remaining
                // components.
                string componentVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                // Entries with an empty version are skipped entirely and get no status.
                if (componentVersionStr != String.Empty)
                {
                    LogWrite(DebugLevelType.Verbose, "Update version is : " + componentVersionStr);
                    string componentCodebase = componentNode.Attributes.GetNamedItem("codebase", String.Empty).Value;
                    string componentName = componentCodebase.Replace(".msi", String.Empty);
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded() for component: " + componentCodebase);

                    XmlNode localComponentNode = FindComponentNodeInList("codebase", componentCodebase, localComponentsToUpdateList);
                    if (localComponentNode == null)
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded(). " +
                                                         "A new component was added on the server. Download it.");
                        bDownloaded = DownloadNewUpdate(componentCodebase, folderRemoteUri);
                    }
                    else
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded(): Local component exists, compare if it should be downloaded again (in case the downloaded version is not the newest on the server)");
                        string localComponentUpdateFileName = localComponentNode.Attributes.GetNamedItem("codebase", String.Empty).Value;
                        // Set status
                        SetComponentUpdateStatus(localComponentUpdateFileName, VerifyingStr);
                        string serverComponentVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                        string localComponentVersionStr = localComponentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                        // new Version throws on text that is not a version, and nothing in this
                        // method catches it, unlike DownloadNewUpdates.
                        Version serverComponentVersion = new Version(serverComponentVersionStr);
                        Version localComponentVersion = new Version(localComponentVersionStr);
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded(): componentServerVersion - " + serverComponentVersion + " componentLocalVersion - " + localComponentVersion);
                        if (localComponentVersion != null && serverComponentVersion != null)
                        {
                            // Despite its name, this checks whether the component's MSI is already
                            // in the download folder; an empty base URI would make Replace throw
                            // ArgumentException.
                            bool bXmlFileDownloadedLocally = File.Exists(Path.Combine(LocalDownloadPath, folderRemoteUri.Replace(ComponentsRemoteUpdateUri, ""), componentCodebase));

                            if (serverComponentVersion != localComponentVersion || 
                                (serverComponentVersion == localComponentVersion && RetrieveLocalComponentVersion(componentName, componentVersionStr).Equals(new Version(0, 0, 0, 0)) && !bXmlFileDownloadedLocally))
                            {
                                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CompareVersionsAndDownloadNewComponentsIfNeeded(): newer XML needs to be downloaded");
                                bDownloaded = DownloadNewUpdate(componentCodebase, folderRemoteUri);
                            }
                            else if (bXmlFileDownloadedLocally)
                            {
                                // Setting true here still triggers the manifest refresh in the
                                // caller even though nothing new was fetched.
                                bDownloaded = true;
                                //Set Status to Downloaded as update already downloaded
                                SetComponentUpdateStatus(localComponentUpdateFileName, DownloadedStr);
                            }
                            else
                            {
                                //Set the status to UpToDate as everything is Up To Date
                                SetComponentUpdateStatus(componentCodebase, UpToDateStr);
                            }
                        }
                    }
                }
            }
            return bDownloaded;
        }

        /// <summary>
        /// Used when no local manifest exists, so server versions are compared against the
        /// registry; any difference, including an installed version newer than the server's, starts
        /// a download.
        /// </summary>
        private bool DownloadNewUpdates(XmlNodeList componentsToUpdateList, string folderRemoteUri)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadNewUpdates()");
            bool bDownloaded = false;
            foreach (XmlNode componentNode in componentsToUpdateList)
            {
                string componentVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                // The name without ".msi" is used both for the registry lookup and for the failure
                // lists.
                string componentNameWithoutExtension = componentNode.Attributes.GetNamedItem("codebase", String.Empty).Value.Replace(".msi", String.Empty);
                if (componentVersionStr != String.Empty)
                {
                    string componentUpdateFileName = componentNode.Attributes.GetNamedItem("codebase", String.Empty).Value;
                    string componentExpectedVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;

                     //Set the status
                    SetComponentUpdateStatus(componentUpdateFileName, VerifyingStr);
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadNewUpdates() for " + componentUpdateFileName);
                    try
                    {
                        // Parsing the expected version first means an invalid manifest version
                        // throws here and lands in the catch below, before
                        // RetrieveLocalComponentVersion could quietly return 0.0.0.0.
                        Version componentExpectedVersion = new Version(componentExpectedVersionStr);
                        Version componentInstalledVersion = RetrieveLocalComponentVersion(componentNameWithoutExtension, componentVersionStr);
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadNewUpdates() for " + componentUpdateFileName + ". Installed version: " + componentInstalledVersion.ToString() + " New version: " + componentExpectedVersion.ToString());
                        if (componentInstalledVersion != null && componentExpectedVersion != null)
                        {
                            if (componentExpectedVersion != componentInstalledVersion)
                            {
                                bDownloaded = DownloadNewUpdate(componentUpdateFileName, folderRemoteUri);
                            }
                            else
                            {
                                //Set the status to UpToDate as everything is Up To Date
                                SetComponentUpdateStatus(componentUpdateFileName, UpToDateStr);
                            }
                        }
                    }
                    catch (Exception) // invalid version number
                    {
                        LogWrite(DebugLevelType.Error, "ClientServicesUpdater.DownloadNewUpdates() worng version in XML for:  " + componentExpectedVersionStr);
                        // An invalid manifest version counts as both a download and an install
                        // failure for this component.
                        lock (installFailuresListLockObject)
                        {
                            _downloadFailuresList.Add(componentNameWithoutExtension);
                            _InstallFailuresList.Add(componentNameWithoutExtension);
                        }
                    }
                }
            }
            return bDownloaded;
        }

        /// <summary>
        /// Sets Downloading, makes sure the mirror folder exists, then downloads; the result
        /// becomes Downloaded, or DownloadFailed with the name added to both failure lists.
        /// </summary>
        private bool DownloadNewUpdate(string componentUpdateFileName, string folderRemoteUri)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DownloadNewComponentUpdate()");
            SetComponentUpdateStatus(componentUpdateFileName, DownloadingUpdateStr);
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForComponentsUpdates() start download component: " +
                                             componentUpdateFileName + " from " + folderRemoteUri);
            string updateLocalDirectory = GetLocalDirectoryPath(folderRemoteUri);
            try
            {
                if (!Directory.Exists(updateLocalDirectory))
                {
                    Directory.CreateDirectory(updateLocalDirectory);
                }
            }
            catch (IOException)
            {
                // Only logged; the download that follows then fails and reports the component as
                // DownloadFailed.
                LogWrite(DebugLevelType.Error, "ClientServicesUpdater.DownloadNewUpdate(): Folder " + updateLocalDirectory + " couldn't be created");
            }
            // False only comes from a WebException; other download errors propagate out of this
            // method.
            bool downloaded = DownloadAndReplaceFile(folderRemoteUri, componentUpdateFileName);
            if (downloaded)
            {
                SetComponentUpdateStatus(componentUpdateFileName, DownloadedStr);
                return downloaded;
            }
            else
            {
                SetComponentUpdateStatus(componentUpdateFileName, DownloadedFailedStr);
                lock (installFailuresListLockObject)
                {
                    _downloadFailuresList.Add(componentUpdateFileName.Replace(".msi", String.Empty));
                    _InstallFailuresList.Add(componentUpdateFileName.Replace(".msi", String.Empty));
                }
                return downloaded;
            }
        }

        /// <summary>
        /// Formats every status as "{key :status|key :status}", built under the status lock; with
        /// no entries the result is "{}".
        /// </summary>
        public string GetComponentsUpdateStatus()
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetComponentsUpdateStatus() function was called.");
            String retVal = String.Empty;
            lock (updateComponentLockObject)
            {
                if (mComponentsUpdateStatus != null)
                {
                    retVal = "{";
                    foreach (KeyValuePair<string, string> entry in mComponentsUpdateStatus)
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetComponentsUpdateStatus(). Component: " + entry.Key + "  Status: " + entry.Value);
                        // Example: entries Comp=Installed and Tool=UpToDate build "{|Comp
                        // :Installed|Tool :UpToDate" before the leading separator is removed.
                        retVal += "|" + entry.Key + " :" + entry.Value;
                    }
                    if (retVal.Contains('|'))
                    {
                        // The first '|' is always the one right after the opening brace, so only
                        // that leading separator is dropped, giving "{Comp :Installed|Tool
                        // :UpToDate}".
                        retVal = retVal.Remove(retVal.IndexOf('|'), 1);
                    }
                    retVal += "}";
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetComponentsUpdateStatus(). Send to JavaScript the following status string: " + retVal);
                }
                return retVal;
            }
        }

        /// <summary>
        /// Installs MSIs already downloaded for one remote folder; nothing happens unless the
        /// mirror folder holds at least one .msi file and ServerDownloadInstallMode is 0.
        /// </summary>
        public void InstallUpdates(RemoteUriParameters remoteParams, int keepLegacyProduct)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates() was called");

            // For any folder other than the service's own, the service entry is reported UpToDate
            // before installation starts.
            if (!remoteParams.FolderRemoteUri.Contains(ClientInstallationServiceFolderStr))
            {
                SetComponentUpdateStatus(ClientInstallationServiceStr, UpToDateStr);
            }
            string updatesLocalDirectory = GetLocalDirectoryPath(remoteParams.FolderRemoteUri);
            if (Directory.Exists(updatesLocalDirectory) && Directory.GetFiles(updatesLocalDirectory, "*.msi").Length != 0 && ServerDownloadInstallMode == 0)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.CheckForUpdatesOnUserLoggedIn() install previously downloaded msi files");
                string xmlFileUri = new Uri(new Uri(remoteParams.FolderRemoteUri), remoteParams.XmlFileName).ToString();
                // MSI files are matched against the server manifest, not the local copy; when it
                // cannot be read, the downloaded files are left in place and nothing is installed.
                XmlNodeList serverComponentsToUpdateList = GetComponentsToUpdateList(xmlFileUri);
                if (serverComponentsToUpdateList == null)
                {
                    return;
                }
                // WCF settings always come from the service manifest, whichever folder is being
                // installed; a null result just omits the WCF properties.
                string installationServiceXmlFile = new Uri(new Uri(ServiceRemoteUpdateUri), ClientInstallationServiceXml).ToString();
                XmlNode wcfConfigNode = GetWCFConfig(installationServiceXmlFile);
                InstallUpdates(updatesLocalDirectory, 
                               remoteParams.FolderRemoteUri, 
                               serverComponentsToUpdateList, 
                               wcfConfigNode,
                               keepLegacyProduct);
            }
        }

        /// <summary>
        /// Installs each .msi file found on disk in its own try block, so one failure does not stop
        /// the others, and afterwards deletes every .xml, .msi and .exe file in the folder,
        /// including failed MSIs and the local manifest, so the next check compares against the
        /// registry again.
        /// </summary>
        private void InstallUpdates(string updatesLocalDirectory, string remoteUri, XmlNodeList serverComponentsToUpdateList,XmlNode wcfConfig,int keepLegacyProduct)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates() Starting");

            // Build legacy product action commmand
            string otherArgs = GetLegacyProductActionProperties(keepLegacyProduct);

            // Files are taken from disk, not from the manifest; a file with no matching manifest
            // entry makes the codebase lookup below throw, which the catch logs before moving to
            // the next file.
            foreach (string msiFileToInstall in Directory.GetFiles(updatesLocalDirectory, "*.msi"))
            {
         
                try
                {
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates() Start");
                    // The full path is reduced to the file name without ".msi" by
                    // SetComponentUpdateStatus, so this key matches the one used while
                    // downloading.
                    SetComponentUpdateStatus(msiFileToInstall, InstallingUpdateStr);
                    XmlNode componentNode = FindComponentNodeInList("codebase", Path.GetFileName(msiFileToInstall), serverComponentsToUpdateList);
                    //Installation of prerequisites
                    if (componentNode != null)
                    {
                        XmlNode setupExeNode = componentNode.Attributes.GetNamedItem("setupExe");
                        XmlNode setupExeCommandNode = componentNode.Attributes.GetNamedItem("setupExeCommand");
                        XmlNode setupExeClassIdNode = componentNode.Attributes.GetNamedItem("setupExeClassId");
                        XmlNode setupExeVersionNode = componentNode.Attributes.GetNamedItem("setupExeVersion");
                        // All four attributes are required; with any of them missing,
                        // prerequisites are skipped and the MSI is installed anyway.
                        if(setupExeNode != null && setupExeClassIdNode != null && setupExeCommandNode != null && setupExeVersionNode != null)
                        {
                            // The prerequisite counts as installed only when the uninstall key
                            // named by the braced class id has a DisplayVersion exactly equal to
                            // the manifest text.
                            if (!IsPrerequisiteInstalled(setupExeNode.Value, setupExeClassIdNode.Value, setupExeVersionNode.Value))
                            {
                                // The setup executable's exit code is only logged; the component's
                                // MSI is installed whatever that code is.
                                InstallSetupExe(setupExeNode, setupExeCommandNode, msiFileToInstall, updatesLocalDirectory, remoteUri);
                            }
                            else
                            {
                                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates(): Prerequisite " + setupExeNode.Value + " is up to date");
                            }
                        }
                        else
                        {
                            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates(). Not installing prerequisites as required xml attributes not defined");
                        }
                    }

                    string componentCodebase = componentNode.Attributes.GetNamedItem("codebase", String.Empty).Value;
                    string componentName = componentCodebase.Replace(".msi", String.Empty);
                    // Every MSI writes a verbose msiexec log named after its component into this
                    // folder below the LogsDir setting.
                    string logPath = System.IO.Path.Combine(AppUtils.GetExpandedEnvironmentValue(System.Configuration.ConfigurationManager.AppSettings["LogsDir"]), InstallLogsFolderName);
                    if (!Directory.Exists(logPath))
                    {
                        Directory.CreateDirectory(logPath);
                    }
                    string additionalParam = "";
                    // The installParameters attribute is appended to the command line as is.
                    XmlNode additionalParamNode = componentNode.Attributes.GetNamedItem("installParameters", String.Empty);
                    if (additionalParamNode != null)
                    {
                        additionalParam = additionalParamNode.Value;
                    }
                    // Add WCF information if available. 
                    if (wcfConfig != null)
                    {
                        XmlNode wcfAware = componentNode.Attributes.GetNamedItem("usesWCF");
                        // Only components whose usesWCF attribute equals "true" in any letter case
                        // get the WCF properties.
                        if (wcfAware != null && wcfAware.Value.ToUpper() == "TRUE")
                        {
                            // An XPath starting with "//" searches the whole document, so these
                            // read the first matching elements anywhere in the manifest; a missing
                            // element makes InnerText throw, and the catch skips this component.
                            string sHttps = wcfConfig.SelectSingleNode("//usingHttps").InnerText;
                            string sHttpPort = wcfConfig.SelectSingleNode("//wcfHttpPort").InnerText;
                            string sHttpsPort = wcfConfig.SelectSingleNode("//wcfHttpsPort").InnerText;
                            additionalParam += " ";
                            if (sHttps != null)
                            {
                                additionalParam += " USING_HTTPS=" + sHttps + " ";
                            }
                            // A port value containing a percent sign is left off the command line;
                            // with usingHttps "true" and ports 80 and 443 the text "
                            // USING_HTTPS=true WCF_HTTP_PORT=80 WCF_HTTPS_PORT=443 " is added.
                            if (sHttpPort?.Contains("%") == false)
                            {
                                additionalParam += "WCF_HTTP_PORT=" + sHttpPort + " ";
                            }
                            if (sHttpsPort?.Contains("%") == false)
                            {
                                additionalParam += "WCF_HTTPS_PORT=" + sHttpsPort + " ";
                            }
                        }
                    }

                    //Component installation
                    string componentVersionStr = componentNode.Attributes.GetNamedItem("version", String.Empty).Value;
                    Version serverComponentVersion = new Version(componentVersionStr);
                    Version localComponentVersion = RetrieveLocalComponentVersion(componentName, componentVersionStr);
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates() for " + componentName + ". Installed version: " + localComponentVersion.ToString() + " New version: " + serverComponentVersion.ToString());
                    string installCommand = String.Empty;
                    if (serverComponentVersion > localComponentVersion)
                    {
                        // /qn runs without UI, /norestart suppresses reboots, /L*V writes a
                        // verbose log, and MSIRESTARTMANAGERCONTROL=Disable turns off Restart
                        // Manager, which is why services and processes are stopped here
                        // beforehand.
                        installCommand = "/i \"" + msiFileToInstall + "\" MSIRESTARTMANAGERCONTROL=Disable /L*V \"" + logPath + "\\" + componentName + ".log\" /qn /norestart " + additionalParam + otherArgs;
                    }
                    else
                    {
                        // Equal or lower server versions reinstall instead: ADDLOCAL=ALL selects
                        // every feature and REINSTALLMODE=amus forces all files, machine and user
                        // registry entries and shortcuts to be rewritten.
                        installCommand = "/i \"" + msiFileToInstall + "\" MSIRESTARTMANAGERCONTROL=Disable ADDLOCAL=ALL REINSTALLMODE=amus /L*V \"" + logPath + "\\" + componentName + ".log\" /qn /norestart " + additionalParam + otherArgs;
                    }
                    LogWrite(DebugLevelType.Verbose, "Install command line is : " + installCommand);
                    // FirstOrDefault returns an empty pair when no key matches exactly, which is
                    // what the comparison with a new pair detects.
                    KeyValuePair<string, string> serviceValuePair = componentsServices.FirstOrDefault(item => item.Key.Equals(componentName));
                    if (!serviceValuePair.Equals(new KeyValuePair<string, string>()))
                    {
                        string serviceName = serviceValuePair.Value;
                        WindowsServiceManager windowsServiceManager = new WindowsServiceManager(mfileLog);
                        // Stops the service synchronously so its files are not in use when msiexec
                        // runs.
                        windowsServiceManager.StopServiceWithCmdSync(serviceName, serviceStoppedCheckInterval, maxServiceStopAttempts);
                    }
                    else
                    {
                        KeyValuePair<string, string> processValuePair = componentsProcesses.FirstOrDefault(item => item.Key.Equals(componentName));
                        if (!processValuePair.Equals(new KeyValuePair<string, string>()))
                        {
                            string processName = processValuePair.Value;
                            ProcessManager processManager = new ProcessManager(mfileLog);
                            // Processes are only killed when the component has no service entry.
                            processManager.KillProcessIfOpenWithTaskkill(processName);
                        }
                    }
                    // Blocks without a timeout until msiexec exits.
                    int exitCode = RunInstallationProcess("msiexec.exe", installCommand);
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates() : ExitCode is : " + exitCode.ToString());
                    switch (exitCode)
                    {
                        // 0 is success and 3010 is success with a reboot required, which
                        // /norestart leaves to the user; every other code marks InstallFailed and
                        // adds the component to the install failure list.
                        case 0:  // success
                        case 3010:  // success and reboot required
                            {
                                SetComponentUpdateStatus(msiFileToInstall, UpdateInstalledStr);
                            } 
                            break;

                        default:
                            LogWrite(DebugLevelType.Warning, "Installation of " + componentName + "Failed. Exit code : " + 
                                                           exitCode.ToString());
                            lock (installFailuresListLockObject)
                            {
                                _InstallFailuresList.Add(componentName);
                            }
                            SetComponentUpdateStatus(msiFileToInstall, InstalledFailedStr);
                            break;
                    }
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallUpdates()End");
                }
                catch (Exception ex)
                {
                    LogWrite(DebugLevelType.Error, "ClientServicesUpdater.InstallUpdates() Exception " +
						                           ex.GetType().ToString() + " occured while trying to install " + msiFileToInstall);
                    LogWrite(DebugLevelType.Error, "ClientServicesUpdater.InstallUpdates() Exception " + ex.ToString());
                }
            }
            // Runs after every file has been tried, whatever the results were.
            DeleteFilesFromDirectory(updatesLocalDirectory);
        }

        /// <summary>
        /// Downloads the setupExe file from the same remote folder into the update folder,
        /// replacing any copy, then runs it with environment-expanded arguments; a failed download
        /// leaves the logged exit code at -1.
        /// </summary>
        private void InstallSetupExe(XmlNode setupExeNode, XmlNode setupExeCommandNode, string fileName, string updatesLocalDirectory, string remoteUri)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallSetupExe() of " + fileName);
            if (setupExeNode != null && setupExeCommandNode != null)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallSetupExe(): start installation of setupExe " + 
                                                 setupExeNode.Value);
                string setupPath = setupExeNode.Value;
                string cmdParams = setupExeCommandNode.Value;
                cmdParams = AppUtils.GetExpandedEnvironmentValue(cmdParams);
                // This matches where DownloadAndReplaceFile writes, because updatesLocalDirectory
                // was derived from the same remote URI.
                string componentInstallationPath = Path.Combine(updatesLocalDirectory, setupPath);
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallSetupExe() of " + fileName + " Setup Name " + setupPath);
                int exitCode = -1;
                if (DownloadAndReplaceFile(remoteUri, setupPath))
                {
                    exitCode = RunInstallationProcess(componentInstallationPath, cmdParams);
                }
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.InstallSetupExe(): end of installation of setupExe " + 
                                                 setupExeNode.Value + " with exit code: " + exitCode.ToString());
            }
     
        }

        /// <summary>
        /// Starts the program, waits without a timeout and returns its exit code; a start failure
        /// throws to the caller, which in InstallUpdates is caught per file.
        /// </summary>
        private int RunInstallationProcess(string fileName, string command)
        {
            int exitCode = 0;
            Process installationProcess = new Process()
            {
                StartInfo =
                        {
                            FileName = fileName, Arguments = command
                        }
            };
            LogWrite(DebugLevelType.Warning, "RunInstallationProcess : " + fileName + " " + command);
            installationProcess.Start();
            installationProcess.WaitForExit();
            exitCode = installationProcess.ExitCode;
            installationProcess.Close();
          
            return exitCode;
        }

        // Utility to create command string for feature legacy product actions
        private string GetLegacyProductActionProperties(int keepLegacyProduct)
        {
            // Treats the value as bit flags; example: 1 or 3 adds the keep-legacy property, while
            // 0 or 2 yields an empty string.
            LegacyProductType eKeepLegacyProduct = (LegacyProductType)keepLegacyProduct;

            StringBuilder sb = new StringBuilder();
            // Valid if only one feature is configured. Bitwise comparison might be needed once more than one product is to be supported
            if ((eKeepLegacyProduct & LegacyProductType.Release602) == LegacyProductType.Release602)
            {
                sb.Append(Keep602ProductPropertyStr);
            }
            // Return action command literal
            return sb.ToString();
        }

        /// <summary>
        /// Loads a manifest from an HTTP URI or a local path, ignoring any DTD, and returns the
        /// object children of the objectsList root; any load failure returns null. A document whose
        /// root is not objectsList makes SelectSingleNode return null and the next line throw
        /// outside the try.
        /// </summary>
        private XmlNodeList GetComponentsToUpdateList(string uriStr)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
                using (XmlReader reader = XmlReader.Create(uriStr, readerSettings))
                {
                    xmlDoc.Load(reader);
                }
            }
            catch(Exception ex)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetComponentsToUpdateList() exception occured. Message: " + ex.Message);
                return null;
            }

            XmlNode objRootNode = xmlDoc.SelectSingleNode("objectsList");
            return objRootNode.SelectNodes("object");
        }

        /// <summary>
        /// Returns the first wcfConfig element anywhere in the document, or null when it is absent
        /// or the load fails.
        /// </summary>
        private XmlNode GetWCFConfig(string uriStr)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                XmlReaderSettings readerSettings = new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore };
                using (XmlReader reader = XmlReader.Create(uriStr, readerSettings))
                {
                    xmlDoc.Load(reader);
                }
            }
            catch (Exception ex)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetWCFConfig() exception occured. Message: " + ex.ToString());
                return null;
            }
            return xmlDoc.SelectSingleNode("//wcfConfig");
        }

        /// <summary>
        /// Returns the first node whose attribute matches case-insensitively, or null; nodes with
        /// an empty value are skipped, and a node lacking the attribute throws.
        /// </summary>
        private XmlNode FindComponentNodeInList(string attributeToSearch, string attributeValueToSearch, XmlNodeList componentsToUpdateList)
        {
            foreach (XmlNode child in componentsToUpdateList)
            {
                string componentName = child.Attributes.GetNamedItem(attributeToSearch, String.Empty).Value;
                if (componentName != String.Empty)
                {
                    if (String.Compare(attributeValueToSearch, componentName, true) == 0)
                    {
                        return child;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Deletes only top-level files whose extension is .xml, .msi or .exe in any letter case;
        /// subfolders stay, a missing folder is ignored, and only IOException is caught per file.
        /// </summary>
        private void DeleteFilesFromDirectory(string directoryPath)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.DeleteFilesFromDirectory() of " + directoryPath);
            DirectoryInfo directoryInfo = new DirectoryInfo(directoryPath);
            if (Directory.Exists(directoryPath))
            {
                string[] extensions = new[] { ".xml", ".msi", ".exe" };
                FileInfo[] filesToDelete = directoryInfo.EnumerateFiles()
                    .Where(f => extensions.Contains(f.Extension.ToLower()))
                    .ToArray();
                LogWrite(DebugLevelType.Verbose, "Number of files to delete : " + filesToDelete.Length);
                foreach (FileInfo file in filesToDelete)
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (IOException ex)
                    {
                        LogWrite(DebugLevelType.Error, "ClientServicesUpdater.DeleteFilesFromDirectory(): File " + file.Name + " couldn't be deleted. Exception: " + ex.Message);
                    }
                }
            }
        }

        public Version RetrieveLocalComponentVersion(string componentName, string updateVersion)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion() of " + componentName);
            Version retVal = new Version(0, 0, 0, 0);
            Version newComponentVersion = null;
            string localComponentVersionStr = string.Empty;

            if (Version.TryParse(updateVersion, out newComponentVersion))
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion() : Update version is : " + updateVersion);
                RegistryKey rootLocalMachineReg = Registry.LocalMachine;
                RegistryKey programsAndFeaturesReg = Wow.Is64BitOperatingSystem ? rootLocalMachineReg.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall") :
                                                                                  rootLocalMachineReg.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\");
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion() : Searching for installed local version in registry");
                // The loop does not stop at a match, so the last matching subkey wins; an entry
                // whose DisplayVersion fails to parse is logged and the previous result kept.
                foreach (string subKeyName in programsAndFeaturesReg.GetSubKeyNames())
                {
                    using (RegistryKey subKey = programsAndFeaturesReg.OpenSubKey(subKeyName))
                    {
                        try
                        {
                            // A prefix match also catches other products whose names start the
                            // same way; example: both "Comp" and "CompTools" match the component
                            // name "Comp".
                            if (subKey.GetValue("DisplayName") != null && subKey.GetValue("DisplayName").ToString().StartsWith(componentName))
                            {
                                if (subKey.GetValue("DisplayVersion") != null)
                                {
                                    localComponentVersionStr = subKey.GetValue("DisplayVersion").ToString();
                                }
                                else
                                {
                                    localComponentVersionStr = @"0.0.0.0";
                                }
                                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion() : Installed version is : " + localComponentVersionStr);

                                retVal = new Version(localComponentVersionStr);
                            }
                        }
                        catch (Exception ex)
                        {
                            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion(): Failed to retrieve version : " + ex.Message);
                        }
                    }
                }
            }
            else
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion(): Failed to convert version : " + updateVersion);                
            }
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.RetrieveLocalComponentVersion(): version is " + retVal.ToString());
            return retVal;
        }

        private bool IsPrerequisiteInstalled(string name, string clsid, string version)
        {
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled(). Name : " + name + ", Class Id : " + 
                                             clsid + ", Version : " + version);
            bool isInstalled = false;
            RegistryKey rootLocalMachineReg = Registry.LocalMachine;
            RegistryKey programsAndFeaturesReg = Wow.Is64BitOperatingSystem ? rootLocalMachineReg.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall") :
                                                                         rootLocalMachineReg.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\");
	    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled() : Searching for installed local version in registry");
	   try
            {
                using (RegistryKey subKey = programsAndFeaturesReg.OpenSubKey("{" + clsid + "}"))
                {
                    if (subKey != null && subKey.GetValue("DisplayVersion") != null)
                    {
                        if (subKey.GetValue("DisplayVersion").ToString().Equals(version))
                        {
                            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled() : Prerequisite " + clsid + " already installed");
                            isInstalled = true;
                        }
                        else
                        {
                            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled() : Prerequisite " + clsid + " does not have the right version");
                        }
                    }
                    else
                    {
                        LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled(): Prerequisite " + clsid + " was not found on system");
                    }
                }
            }
            catch (Exception ex)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.IsPrerequisiteInstalled(): Failed to retrieve version of prerequisite " + clsid + ", Error: " + ex.Message);
            }
            return isInstalled;
        }

        /// <summary>
        /// Strips surrounding quotes and builds a four-part version from the numeric file version
        /// parts; example: parts 5, 2, 0 and 17 give 5.2.0.17. A null path or missing file returns
        /// 0.0.0.0.
        /// </summary>
        private Version GetFileVersion(string filePath)
        {
            if (filePath != null)
            {
                LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetFileVersion() for file: " + filePath);
                string fileToCheckStr = filePath.TrimStart(new char[] { '"' }).TrimEnd(new char[] { '"' });
                if (File.Exists(fileToCheckStr))
                {
                    FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(fileToCheckStr);
                    LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetFileVersion() for file: " + fileVersion.ToString());
                    return new Version(fileVersion.FileMajorPart.ToString() + "." + fileVersion.FileMinorPart.ToString() + "." + fileVersion.FileBuildPart.ToString() + "." + fileVersion.FilePrivatePart.ToString());
                }
            }
            LogWrite(DebugLevelType.Verbose, "ClientServicesUpdater.GetFileVersion() file path is empty. Perhaps it is first installation.");
            return new Version(0, 0, 0, 0);
        }

        /// <summary>
        /// Accepts a full path, a file name or a plain component name; example: a path ending in
        /// Comp.msi becomes the key "Comp". Publishing happens while the status lock is held, so
        /// published updates keep the order of the updates, and a slow Publish also delays other
        /// status changes and GetComponentsUpdateStatus.
        /// </summary>
        public void SetComponentUpdateStatus(string component, string status)
        {
            // Replace removes every ".msi" occurrence, not only a trailing extension.
            component = Path.GetFileName(component).Replace(".msi", "");
            lock (updateComponentLockObject)
            {
                if (!mComponentsUpdateStatus.Keys.Contains(component))
                {
                    mComponentsUpdateStatus.Add(component, status);
                }
                else
                {
                    mComponentsUpdateStatus[component] = status;
                }
                LogWrite(DebugLevelType.Verbose, "SetComponentUpdateStatus() : component : " + component + ", status : " + status);
                if (_RtfClient != null && _RtfClient.IsConnected)
                {
                    LogWrite(DebugLevelType.Verbose, "SetComponentUpdateStatus() : Publishing component : " + component + ", status : " + status);
                    _RtfClient.Publish<ComponentUpdateStatusData>("ComponentUpdateStatus", new ComponentUpdateStatusData(component, status));
                    LogWrite(DebugLevelType.Verbose, "SetComponentUpdateStatus() : Published component : " + component + ", status : " + status);
                }

            }
        }

        /// <summary>
        /// Maps a remote folder URI to its mirror below LocalDownloadPath by removing the base URI
        /// text, trimming leading slashes and turning slashes into backslashes; the base folder
        /// itself maps to LocalDownloadPath. A null or empty URI gives an empty string, and an
        /// empty base URI makes Replace throw ArgumentException.
        /// </summary>
        public string GetLocalDirectoryPath(string folderRemoteUri)
        {
            string localDirectoryPath = "";
            if (!String.IsNullOrEmpty(folderRemoteUri))
            {
                // Example: the service folder URI becomes "ClientInstallationService/" after the
                // base is removed and then "ClientInstallationService\" below LocalDownloadPath.
                localDirectoryPath = Path.Combine(LocalDownloadPath, folderRemoteUri.Replace(ComponentsRemoteUpdateUri, "").TrimStart(new char[] { '/' }).Replace("/", "\\"));
            }
            return localDirectoryPath;
        }

        
        // This is called at the start to see if a first time download can be found in the Downloads folder of the user profile for auto install
        public bool CopyFirstDownloadOfInstallationService(string nameToFind)
        {
            string nameOfModule = nameToFind;
            // Empty string, use the default installer name
            if (nameToFind == "")
            {
                nameOfModule = ClientInstallationServiceStr + ".msi";
            }
            LogWrite(DebugLevelType.Verbose, "CopyFirstDownloadOfInstallationService(): Trying to find " + nameOfModule);
            bool ans = false;

            List<string> DirectoryToSearch = new List<string> {
                Path.Combine(System.Environment.ExpandEnvironmentVariables("%userprofile%"), @"Downloads")
            };

            foreach (string d in DirectoryToSearch)
            {
                // Try the Downloads folder of the user profile
                string fileName = Path.Combine(d, nameOfModule);
                // A file copied here stays only until DeleteFilesFromDirectory next clears this
                // folder, for example in a later constructor call.
                string targetFileName = Path.Combine(LocalDownloadPath, ClientInstallationServiceFolderStr, nameOfModule);
                LogWrite(DebugLevelType.Verbose, "CopyFirstDownloadOfInstallationService(): Trying " + fileName);
                if (File.Exists(fileName))
                {
                    LogWrite(DebugLevelType.Verbose, "CopyFirstDownloadOfInstallationService(): Found " + fileName);
                    try
                    {
                        File.Copy(fileName, targetFileName);
                        LogWrite(DebugLevelType.Verbose, "CopyFirstDownloadOfInstallationService(): Copied " + 
                                                         fileName + " to " + targetFileName);
                        ans = true;
                    }
                    catch (Exception)
                    {
                        LogWrite(DebugLevelType.Verbose, "CopyFirstDownloadOfInstallationService(): Error trying to copy " + fileName);
                    }
                }
		    }
            return ans;
        }
        public void LogWebAgent(string text)
        {
            // Lets outside callers write to the same file log, marked with a "JavaScript: "
            // prefix.
            LogWrite(DebugLevelType.Verbose, @"JavaScript: " + text);
        }

        public void LogWrite(DebugLevelType levelType, string logRecord)
        {
            // Every log line goes through the FileLog created in the constructor, which is why it
            // is set up there before any other step.
            mfileLog.WriteLine(levelType, logRecord);
        }

        /// <summary>
        /// Values act as bit flags in GetLegacyProductActionProperties, where only Release602 adds
        /// a property.
        /// </summary>
        private enum LegacyProductType : int
        {
            ReleaseNone = 0,
            Release602 = 1,
        }

    }
}

using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI;
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Threading;
using System.Collections.Generic;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// WCF keeps one instance of this class for all requests and lets requests run in parallel on
    /// it, so every field here is shared between concurrent calls; the in-progress flags and
    /// updatesLock are what keep updates from overlapping.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
    public class ClientInstallationService : IClientInstallationService
    {
        /// <summary>
        /// Created once when the type is first used; GetInstallerService hands out this same
        /// object, so the updater, the RTF client and the flags exist once per process.
        /// </summary>
        private static ClientInstallationService mInstance = new ClientInstallationService();
        /// <summary>
        /// Does the real checking, downloading, installing and logging; LogWrite and LogWebAgent
        /// only forward to it while it is not null.
        /// </summary>
        private ClientServicesUpdater mClientServicesUpdater;
        /// <summary>
        /// Set while DownloadUpdates is working; the self-update and install entry points read it
        /// and return at once instead of queueing behind the download.
        /// </summary>
        private bool isDownloadInProgress = false;
        /// <summary>
        /// Set for the duration of an install call; DownloadAndInstallComponentUpdates checks only
        /// this flag, and every install path resets it before returning normally.
        /// </summary>
        private bool isInstallInProgress = false;
        /// <summary>
        /// In-memory date of the last certificate downloaded through DownloadCertificate; it starts
        /// at DateTime.MinValue and is not saved, so after a restart the first dated request
        /// replaces an existing file.
        /// </summary>
        private System.DateTime CertificateDateStore;
        private UpdateType currentUpdateType;
        private IConnectorClient rtfClient;
        /// <summary>
        /// Monitor object shared by downloads, installs and both certificate downloads, so at most
        /// one of them works at any moment.
        /// </summary>
        private object updatesLock = new Object();
        /// <summary>
        /// File name, resolved next to the executing assembly, of the certificate whose RSA public
        /// key verifies signed remote parameters; DownloadCertificate refuses to overwrite this
        /// file.
        /// </summary>
        private string publicKeyCertName = "bellalin.touchpoint.ds.cer";

        /// <summary>
        /// Private so the only instance is mInstance; it obtains the RTF connector client from the
        /// factory, subscribes to its connect event, builds the updater over it and marks this
        /// service as up in the component status.
        /// </summary>
        private ClientInstallationService()
        {
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.ClientInstallationService() DebugLevelType was set to Info");
            // The connector is only created here; it does not connect until InitialiseRTFClient is
            // called.
            rtfClient = ConnectorClientFactory.GetInstance().GetConnectorClient(ConnectorClientType.RTF);
            rtfClient.OnConnected += rtfClient_OnConnected;
            mClientServicesUpdater = new ClientServicesUpdater(rtfClient);
            // Publishes the up status once at construction; rtfClient_OnConnected publishes it
            // again after each connection so the hub side sees it.
            mClientServicesUpdater.SetComponentUpdateStatus(ClientServicesUpdater.ClientInstallationServiceStr, ClientServicesUpdater.ServiceIsUpStr);
        }

        #region  SignalR Hubs Methods
        /// <summary>
        /// Runs on every successful connect of the RTF client, including reconnects, and re-sends
        /// the up status through the updater.
        /// </summary>
        private void rtfClient_OnConnected(object sender, IConnectorEventArgs e)
        {
            mClientServicesUpdater.SetComponentUpdateStatus(ClientServicesUpdater.ClientInstallationServiceStr, ClientServicesUpdater.ServiceIsUpStr);
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.ClientInstallationService(): Service is up");
        }
        #endregion

        /// <summary>
        /// Returns the single shared instance; no new instance is created per call.
        /// </summary>
        public static ClientInstallationService GetInstallerService()
        {
            return mInstance;
        }

        #region IClientInstallationService members

        /// <summary>
        /// Get the Client Installation Service's version
        /// </summary>
        /// <returns>A 'x.x.x.x' structured version number string</returns>
        public ServiceVersionResult GetServiceVersion()
        {
            // The version and signature check run inside one try, so an error in either leaves the
            // defaults and only logs a warning.
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.GetServiceVersion() function was called.");
            // Returned unchanged if reading the assembly version throws.
            var serviceVersion = "0.0.0.0";
            var digitalSignatureAvailable = false;

            try
            {
                // Version.ToString gives the four-part major.minor.build.revision form.
                serviceVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                digitalSignatureAvailable = IsDigitalSignatureAvailable();
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, serviceVersion);
            }
            catch (Exception ex)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.GetServiceVersion() function error raised.:" + ex.Message);
            }
            return new ServiceVersionResult { ServiceVersion = serviceVersion, IsDigitalSignatureAvailable = digitalSignatureAvailable};
        }

        /// <summary>
        /// Reports true only when the certificate file beside the assembly loads and its public key
        /// casts to RSACryptoServiceProvider; a missing or unreadable file, or a non-RSA key,
        /// throws, is logged and gives false. The key is loaded but not used for any check here.
        /// </summary>
        private bool IsDigitalSignatureAvailable()
        {
            var digitalSignatureAvailable = false;

            try
            {
                 // Same path as VerifyDigitalSignature builds, so a true result means signed calls
                 // can at least load their key.
                 var currentCertPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + publicKeyCertName;
                var publicKeyCert = new X509Certificate2(currentCertPath);
                var publicKey = (RSACryptoServiceProvider)publicKeyCert.PublicKey.Key;
                digitalSignatureAvailable = true;
            }
            catch (Exception ex)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.IsDigitalSignatureAvailable() Digital signature is not valid. Error:" + ex.ToString());
            }
            return digitalSignatureAvailable;
        }

        /// <summary>
        /// Get a list of the Touchpoint's installed client package components and their version,update available and update status.
        /// </summary>
        /// <returns>A JSON string which represents a dictionary with key='client package name' ,
        /// value=validation result 'is package installed successfully,updated package version, is update available(1',
        /// 'package update status(string which indicates the update status + error message if exists while installing new package.' )
        public string GetComponentsUpdateStatus()
        {
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.GetComponentsUpdateStatus() function was called.");
            // The updater builds the JSON string; this method only logs and forwards.
            return mClientServicesUpdater.GetComponentsUpdateStatus();
        }

        /// <summary>
        /// Return always true if service is up
        /// Apache should return 404 if service is dead, so code will deside that client installation service is dead
        /// </summary>
        /// <returns></returns>
        public bool IsServiceRunning()
        {
            // Doing no work here means any reply at all shows the service process is answering.
            return true;
        }

        /// <summary>
        /// Short-circuits: the component download folder is scanned only when the service subfolder
        /// has no .msi file.
        /// </summary>
        public bool IsUpdateDownloaded()
        {
            bool result = false;
            if (IsServiceUpdateDownloaded() || IsComponentsUpdateDownloaded())
            {
                result = true;
            }

            return result;
        }
        /// <summary>
        /// Both arguments are base64url text; the URI bytes are verified against the signature and
        /// only then decoded as ASCII and applied. A malformed base64 string throws FormatException
        /// before verification.
        /// </summary>
        public HttpResponseMessage SetServerRemoteParameters(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval)
        {
            // Base64UrlDecode only restores standard base64 characters and padding;
            // Convert.FromBase64String does the actual decoding.
            byte[] serverRemoteUriDecodedBytes = Convert.FromBase64String(Base64UrlDecode(serverRemoteUri));
            byte[] signedServerRemoteUriBytes = Convert.FromBase64String(Base64UrlDecode(signedServerRemoteUri));

            // VerifyDigitalSignature swallows its own errors and returns false, so a missing
            // certificate also ends in the Forbidden branch.
            if (VerifyDigitalSignature(serverRemoteUriDecodedBytes, signedServerRemoteUriBytes))
            {
                string serverRemoteUriDecodedString = System.Text.Encoding.ASCII.GetString(serverRemoteUriDecodedBytes);
                // Calls the unsigned overload, which takes its own lock and parses the interval.
                SetServerRemoteParameters(serverRemoteUriDecodedString, checkUpdatesInterval);
                return new HttpResponseMessage(HttpStatusCode.OK);
            }
            else
            {
                /*throw a Security Exception only if the digital signature fails.
                The Exception is captured in the apache and not sent to the client.
                */
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.SetServerRemoteParameters(): ##Security##: serverRemoteUri does not match its signature. There is a chance someone tries to manipulate the service");
                // WebFaultException makes WCF answer with HTTP 403 instead of a generic fault.
                throw new WebFaultException(HttpStatusCode.Forbidden);
            }
        }

        /// <summary>
        /// Locks on the updater object itself, not updatesLock, so changing parameters is
        /// serialized with other parameter changes but can run while a download or install holds
        /// updatesLock.
        /// </summary>
        public void SetServerRemoteParameters(string serverRemoteUri, string checkUpdatesInterval)
        {
            lock (mClientServicesUpdater)
            {
                try
                {
                    int checkUpdatesFrequency = 0;

                    // A missing or non-numeric interval falls back to 60, for example "abc" or
                    // null gives 60, while "15" gives 15; zero or negative numbers parse and pass
                    // through unchanged.
                    if (!Int32.TryParse(checkUpdatesInterval, out checkUpdatesFrequency))
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.SetServerRemoteParameters() Resetting checkUpdatesIntervalNumber to 60 minutes");
                        checkUpdatesFrequency = 60;
                    }

                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.SetServerRemoteParameters(): serverRemoteUri = " + serverRemoteUri + ", checkUpdatesInterval = " + checkUpdatesInterval);
                    // Any exception here, including from the updater, is logged and swallowed, so
                    // callers of this overload are not told it failed.
                    mClientServicesUpdater.SetServerRemoteParameters(new ServerParameters(serverRemoteUri, checkUpdatesFrequency));
                }
                catch (Exception ex)
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.SetServerRemoteParameters() error raised: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Chooses the hub base URL and connects the RTF client; the signalled OnConnected then
        /// republishes the up status.
        /// </summary>
        public void InitialiseRTFClient()
        {
            try
            {
                //Always connect the installation connector with the kev value in the app.config file, in case the key is not empty.'
                if ((System.Configuration.ConfigurationManager.AppSettings["InstallationConnectorUrl"]) != null && !(System.Configuration.ConfigurationManager.AppSettings["InstallationConnectorUrl"].Contains("%")))
                {
                    // "/InstallationHub" is appended to whichever base URL is chosen, so the
                    // configured value must not already end with it.
                    rtfClient.Connect(System.Configuration.ConfigurationManager.AppSettings["InstallationConnectorUrl"] + "/InstallationHub", null);
                }
                else
                {
                    rtfClient.Connect(Properties.Settings.Default.ConnectorUrl + "/InstallationHub", null);
                }
            }
            catch (Exception ex)
            {
                // Connection errors are only logged; the service keeps running without the hub
                // connection.
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "Error connecting client to Installation Connector URL: " + ex.Message);
            }
        }

        public void StopRTFClient()
        {
            // Not wrapped in try/catch, so an error from Disconnect reaches the caller.
            rtfClient.Disconnect();
        }

        /// <summary>
        /// Downloads updates from remote update repository specified by serverRemoteUri.
        /// Do not allow parallel downloads as it brings to internal crash.
        /// </summary>
        public DownloadUpdatesResult DownloadUpdates()
        {
            // Both results stay false if an exception stops the method before the folder scans.
            bool isServiceUpdateDownloaded = false;
            bool isComponentsUpdateDownloaded = false;
            try
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates() ComponentsRemoteUpdateUri is " + mClientServicesUpdater.ComponentsRemoteUpdateUri);
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, string.Format("ClientInstallationService.DownloadUpdates(): Download in progress is {0}, Install in progress is {1}", isDownloadInProgress, isInstallInProgress));
                // A second caller that arrives while a download is running skips straight to the
                // folder scans and reports what is on disk so far.
                if (false == isDownloadInProgress)
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Set Downloads in progress flag to true");
                    // Set before taking the lock, so install entry points already back off while
                    // this call waits for or holds updatesLock.
                    isDownloadInProgress = true;
                    // TryEnter does not block; if an install or certificate download holds the
                    // lock, the else branch runs instead.
                    if (Monitor.TryEnter(updatesLock))
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Enter with updatesLock");
                        try
                        {
                            // The inner catch logs errors from CheckForUpdates and lets the
                            // finally run normally; the outer try exists so the flag reset and
                            // Monitor.Exit always happen.
                            try
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Enter.");
                                //check for updates only if server remote available
                                if (!String.IsNullOrEmpty(mClientServicesUpdater.ComponentsRemoteUpdateUri))
                                {
                                    mClientServicesUpdater.CheckForUpdates();
                                }
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Exit.");
                            }
                            catch (Exception ex)
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadUpdates(): Error raised CheckForUpdates: " + ex.Message + "\n" + ex.StackTrace);
                            }
                        }
                        finally
                        {
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Reset Downloads in progress flag to false");
                            // Reset before releasing the lock so the flag never claims a download
                            // while the lock is free.
                            isDownloadInProgress = false;
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Exit with updatesLock");
                            Monitor.Exit(updatesLock);
                        }
                    }
                    else
                    {
                        // Another operation holds updatesLock: this call blocks until it finishes,
                        // releases the lock at once and does no download of its own.
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Enter whilst updatesLock active.");
                        Monitor.Enter(updatesLock);
                        Monitor.Exit(updatesLock);
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Monitor Exit whilst updatesLock active.");
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Reset Downloads in progress flag to false");
                        isDownloadInProgress = false;
                    }
                }
                else
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadUpdates(): Downloads in progress");
                }

                // Computed on every path, including when another download was running, so the
                // result reflects the .msi files currently on disk.
                isServiceUpdateDownloaded = IsServiceUpdateDownloaded();
                isComponentsUpdateDownloaded = IsComponentsUpdateDownloaded();
            }
            catch (Exception ex)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadUpdates(): Error raised: " + ex.Message);
            }

            // DownloadFailuresList is taken directly from the updater and is not cleared here, so
            // earlier failures are still included on later calls unless the updater clears them.
            return new DownloadUpdatesResult { DownloadFailuresList = mClientServicesUpdater.DownloadFailuresList, IsComponentUpdateDownloaded = isComponentsUpdateDownloaded, IsServiceUpdateDownloaded = isServiceUpdateDownloaded };
        }

        /// <summary>
        /// The result of the updater's copy is returned unchanged.
        /// </summary>
        public bool CopyServiceMsiToLocalDownloads(string msiName)
        {
            return mClientServicesUpdater.CopyFirstDownloadOfInstallationService(msiName);
        }
        #endregion

        /// <summary>
        /// Converts base64url text to standard base64: '_' becomes '/', '-' becomes '+', and '='
        /// padding restores a length that is a multiple of 4. For example a 6-character input (6 %
        /// 4 = 2) gains "==", a 7-character one gains "=", and a remainder of 0 adds nothing.
        /// </summary>
        private string Base64UrlDecode(string encodedString)
        {
            string base64String = encodedString.Replace('_', '/').Replace('-', '+');
            // Uses the input length, which the one-for-one character swaps leave unchanged; a
            // remainder of 1 gets no padding and Convert.FromBase64String then throws
            // FormatException.
            switch (encodedString.Length % 4)
            {
                case 2:
                    base64String += "==";
                    break;
                case 3:
                    base64String += "=";
                    break;
            }
            return base64String;
        }

        /// <summary>
        /// When a download or an install is already in progress, the call returns 200 OK at once
        /// without checking the signature or changing anything.
        /// </summary>
        public HttpResponseMessage DownloadAndInstallServiceSelfUpdate(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval, string justDownloadedAndStarted)
        {
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, string.Format("ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Download in progress is {0}, Install in progress is {1}", isDownloadInProgress, isInstallInProgress));
            // Both flags are checked, so a self-update never starts during a component download.
            if (!isDownloadInProgress && !isInstallInProgress)
            {
                byte[] serverRemoteUriDecodedBytes = Convert.FromBase64String(Base64UrlDecode(serverRemoteUri));
                byte[] signedServerRemoteUriBytes = Convert.FromBase64String(Base64UrlDecode(signedServerRemoteUri));

                if (VerifyDigitalSignature(serverRemoteUriDecodedBytes, signedServerRemoteUriBytes))
                {
                    string serverRemoteUriDecodedString = System.Text.Encoding.ASCII.GetString(serverRemoteUriDecodedBytes);
                    // The verified URI is applied before any install, so the updater's
                    // ServiceRemoteUpdateUri used below comes from this request's parameters.
                    SetServerRemoteParameters(serverRemoteUriDecodedString, checkUpdatesInterval);

                    bool justDownloadedAndStartedBool = false;
                    // TryParse leaves false for anything other than "true" or "false"
                    // (case-insensitive), so a missing or bad value means the update check runs.
                    Boolean.TryParse(justDownloadedAndStarted, out justDownloadedAndStartedBool);

                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Set Install in progress flag to true");
                    // Raised before the lock attempt, so other install calls back off even while
                    // this one waits for updatesLock.
                    isInstallInProgress = true;
                    if (!justDownloadedAndStartedBool)
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Performing Downloads");
                        //Monitor runs the DownloadAndInstallServiceSelfUpdate code in a serially order (by blocking threads even if they are downloading different update types)
                        if (Monitor.TryEnter(updatesLock))
                        {
                            try
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Monitor Enter with updatesLock");
                                // Asks the updater whether the service update type needs
                                // installing and, if so, installs from the service XML and remote
                                // URI with a keep-legacy value of 0.
                                if (mClientServicesUpdater.AreUpdatesRequired(UpdateType.ServiceUpdate))
                                {
                                    mClientServicesUpdater.InstallUpdates(new RemoteUriParameters(ClientServicesUpdater.ClientInstallationServiceXml, mClientServicesUpdater.ServiceRemoteUpdateUri), 0);
                                }
                                else
                                {
                                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Reset Install in progress flag to false");
                                    // Cleared here and again after the lock work, so both paths
                                    // leave the flag false.
                                    isInstallInProgress = false;
                                }
                            }
                            catch (Exception ex)
                            {
                                // Install errors are logged only; the caller still receives 200
                                // OK.
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Error occurred: " + ex.Message);
                            }
                            finally
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Monitor Exit with updatesLock");
                                Monitor.Exit(updatesLock);
                            }
                        }
                        else
                        {
                            // Another operation holds updatesLock: this call waits for it to
                            // finish and then releases it without installing.
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Monitor Enter whilst updatesLock active.");
                            Monitor.Enter(updatesLock);
                            Monitor.Exit(updatesLock);
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Monitor Exit whilst updatesLock active.");
                        }
                    }
                    else
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): service has just been downloaded and started so no update required");
                    }
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): Reset Install in progress flag to false");
                    // Reached on every path that verified the signature, so the flag is false
                    // again before the response.
                    isInstallInProgress = false;
                }
                else
                {
                    /*throw a Security Exception only if the digital signature fails.
                    The Exception is captured in the apache and not sent to the client.
                     */
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadAndInstallServiceSelfUpdate(): ##Security##: serverRemoteUri does not match its signature. There is a chance someone tries to manipulate the service");
                    // Raised before the install flag is set, so a rejected request leaves the
                    // flags as they were.
                    throw new WebFaultException(HttpStatusCode.Forbidden);
                }
            }
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        /// <summary>
        /// Reloads the certificate from disk on every call, hashes the data with SHA-256 and checks
        /// the signature over that hash with the certificate's RSA key;
        /// RSACryptoServiceProvider.VerifyHash uses PKCS#1 v1.5 padding, so the signer must sign a
        /// SHA-256 hash the same way. Any exception, such as a missing file or a key that is not an
        /// RSACryptoServiceProvider, is logged and gives false.
        /// </summary>
        private bool VerifyDigitalSignature(byte[] strData, byte[] strSignature)
        {
            bool verifyData = false;
            try
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.VerifyDigitalSignature()");
                //Import the corresponding public key
                string currentCertPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + publicKeyCertName;
                var publicKeyCert = new X509Certificate2(currentCertPath);
                var publicKey = (RSACryptoServiceProvider)publicKeyCert.PublicKey.Key;
                // Hash the signed data, and then verify the signature. 
                var sph = new SHA256Managed();
                byte[] hashedData = sph.ComputeHash(strData);
                // The OID from MapNameToOID tells VerifyHash which hash algorithm the signature
                // was made with; a mismatch gives false rather than an exception.
                verifyData = publicKey.VerifyHash(hashedData, CryptoConfig.MapNameToOID("SHA256"), strSignature);

                if (verifyData)
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.VerifyDigitalSignature(): Digital signature verification passed successfully");
                }
            }
            catch (Exception ex)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "Exception VerifyData: " + ex.ToString());
            }
            return verifyData;
        }

        /// <summary>
        /// Unlike the self-update, this only checks the install flag, so it can start during a
        /// download; it then waits on updatesLock until the download ends and returns without
        /// installing.
        /// </summary>
        public HttpResponseMessage DownloadAndInstallComponentUpdates(string serverRemoteUri, string signedServerRemoteUri, string checkUpdatesInterval)
        {
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, string.Format("ClientInstallationService.DownloadAndInstallComponentUpdates(): Download in progress is {0}, Install in progress is {1}", isDownloadInProgress, isInstallInProgress));
            // A running install makes the call return 200 OK with no signature check and no
            // change.
            if (false == isInstallInProgress)
            {
                byte[] serverRemoteUriDecodedBytes = Convert.FromBase64String(Base64UrlDecode(serverRemoteUri));
                byte[] signedServerRemoteUriBytes = Convert.FromBase64String(Base64UrlDecode(signedServerRemoteUri));

                if (VerifyDigitalSignature(serverRemoteUriDecodedBytes, signedServerRemoteUriBytes))
                {
                    string serverRemoteUriDecodedString = System.Text.Encoding.ASCII.GetString(serverRemoteUriDecodedBytes);
                    SetServerRemoteParameters(serverRemoteUriDecodedString, checkUpdatesInterval);

                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Set Install in progress flag to true");
                    // Set before the lock attempt so other install entry points back off while
                    // this call waits or works.
                    isInstallInProgress = true;

                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Performing Downloads");

                    if (Monitor.TryEnter(updatesLock))
                    {
                        try
                        {
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Monitor Enter with updatesLock");

                            // Component updates use the AllOtherUpdates type and the components
                            // XML and URI, with keep-legacy value 0.
                            if (mClientServicesUpdater.AreUpdatesRequired(UpdateType.AllOtherUpdates))
                            {
                                mClientServicesUpdater.InstallUpdates(new RemoteUriParameters(ClientServicesUpdater.ClientServicesXml, mClientServicesUpdater.ComponentsRemoteUpdateUri), 0);
                            }
                            else
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Reset Install in progress flag to false");
                                isInstallInProgress = false;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Install errors are logged only; the caller still gets 200 OK.
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Error occurred: " + ex.Message);
                        }
                        finally
                        {
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Monitor Exit with updatesLock");
                            Monitor.Exit(updatesLock);
                        }
                    }
                    else
                    {
                        // updatesLock is held elsewhere: this call waits for it to finish and
                        // releases it at once without installing.
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Monitor Enter whilst updatesLock active.");
                        Monitor.Enter(updatesLock);
                        Monitor.Exit(updatesLock);
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Monitor Exit whilst updatesLock active.");
                    }
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): Reset Install in progress flag to false");
                    // Cleared on every verified path before the response.
                    isInstallInProgress = false;
                }
                else
                {
                    //throw a Security Exception only if the digital signature fails.
                    //The Exception is captured in the apache and not sent to the client.
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadAndInstallComponentUpdates(): ##Security##: serverRemoteUri does not match its signature. There is a chance someone tries to manipulate the service");
                    // WCF turns this into an HTTP 403 answer; the install flag was not raised on
                    // this path.
                    throw new WebFaultException(HttpStatusCode.Forbidden);
                }
            }
            else
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadAndInstallComponentUpdates(): service has just been downloaded and started so no update required");
            }
            return new HttpResponseMessage(HttpStatusCode.OK);
        }

        /// <summary>
        /// Downloads a certificate into the assembly's folder under CertificateFileName when it is
        /// absent, or replaces it when CertificateDate is later than the last stored date. If
        /// updatesLock is busy the method returns silently and downloads nothing.
        /// </summary>
        public void DownloadCertificate(string CertificateFilePath, string CertificateFileName, string CertificateDate)
        {
            if (Monitor.TryEnter(updatesLock))
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadCertificate(): Monitor Enter with updatesLock");
                try
                {
                    string localDownloadPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string currentCertFullyPath = Path.Combine(localDownloadPath, CertificateFileName);
                    // Path.Combine returns the second argument unchanged when it is rooted, and
                    // ".." segments can leave the folder, so the combined path is checked after
                    // full normalization.
                    if (!IsPathInsideFolder(localDownloadPath, currentCertFullyPath))
                    {
                        throw new ArgumentException("Certificate file name must refer to a file inside the service folder.", "CertificateFileName");
                    }
                    // The public key that verifies the signed calls is not replaced by an unsigned download.
                    if (System.IO.File.Exists(currentCertFullyPath) && String.Equals(Path.GetFullPath(currentCertFullyPath), Path.GetFullPath(Path.Combine(localDownloadPath, publicKeyCertName)), StringComparison.OrdinalIgnoreCase))
                    {
                        throw new ArgumentException("The signing certificate is not replaced by a download.", "CertificateFileName");
                    }

                    // A missing file is always downloaded, whatever date is given.
                    if (!System.IO.File.Exists(currentCertFullyPath))
                    {
                        mClientServicesUpdater.DownloadAndReplaceFileLocally(CertificateFilePath, CertificateFileName, localDownloadPath, currentCertFullyPath);
                        // Parsed after the download, so an unparsable date leaves the new file in
                        // place, keeps the old stored date and raises FormatException.
                        CertificateDateStore = Convert.ToDateTime(CertificateDate);
                    }

                    else
                    {
                        var newDate = Convert.ToDateTime(CertificateDate);
                        // Replacement happens only when the stored date is earlier than the new
                        // date; an equal or older date keeps the existing file.
                        if (!IsCurrentCertificateUpdate(CertificateDateStore, newDate))
                        {
                            mClientServicesUpdater.DownloadAndReplaceFileLocally(CertificateFilePath, CertificateFileName, localDownloadPath, currentCertFullyPath);
                            CertificateDateStore = Convert.ToDateTime(CertificateDate);
                        }
                    }
                }

                catch (Exception ex)
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadCertificate(): Error:" + ex.Message);
                    // Errors are logged and then passed on to the caller, unlike the update
                    // methods, which swallow them.
                    throw ex;
                }
                finally
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadCertificate(): Monitor Exit with updatesLock");
                    Monitor.Exit(updatesLock);
                }
            }

        }

        /// <summary>
        /// Same folder and path checks as DownloadCertificate, but an existing file is never
        /// replaced and no date is stored, so files already present, including the signing
        /// certificate, stay as they are.
        /// </summary>
        public void DownloadCertificateWithoutCachingMechanism(string CertificateFilePath, string CertificateFileName)
        {
            // If another operation holds updatesLock, the method returns without downloading and
            // without any error.
            if (Monitor.TryEnter(updatesLock))
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadCertificateWithoutCachingMechanism(): Monitor Enter with updatesLock");
                try
                {
                    string localDownloadPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    string currentCertFullyPath = Path.Combine(localDownloadPath, CertificateFileName);
                    if (!IsPathInsideFolder(localDownloadPath, currentCertFullyPath))
                    {
                        throw new ArgumentException("Certificate file name must refer to a file inside the service folder.", "CertificateFileName");
                    }

                    if (!System.IO.File.Exists(currentCertFullyPath))
                    {
                        mClientServicesUpdater.DownloadAndReplaceFileLocally(CertificateFilePath, CertificateFileName, localDownloadPath, currentCertFullyPath);
                    }
                }
                catch (Exception ex)
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.DownloadCertificateWithoutCachingMechanism(): Error:" + ex.Message);
                    // Logged and passed on to the caller.
                    throw ex;
                }
                finally
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.DownloadCertificateWithoutCachingMechanism(): Monitor Exit with updatesLock");
                    Monitor.Exit(updatesLock);
                }
            }
        }

        /// <summary>
        /// Adds one trailing separator to the folder's full path before the prefix test, so a
        /// sibling such as "C:\svc2\a.cer" does not pass for the folder "C:\svc", while
        /// "C:\svc\a.cer" does.
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string path)
        {
            string folderFullPath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            string fullPath = Path.GetFullPath(path);
            // The comparison ignores case, matching how Windows paths are usually compared.
            return fullPath.StartsWith(folderFullPath, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Returns true when the stored date is the same as or later than the new one, meaning the
        /// copy on disk is current; for example, with the stored date being DateTime.MinValue, any
        /// real new date gives false and triggers a download.
        /// </summary>
        public bool IsCurrentCertificateUpdate(DateTime currentDate, DateTime newDate)
        {
            return (DateTime.Compare(currentDate, newDate) >= 0 ? true : false);
        }

        /// <summary>
        /// Installs the service update from the service subfolder when its .msi is present; it
        /// skips all work if a download or install is running, or if the components URI is empty.
        /// </summary>
        public void InstallServiceSelfUpdate()
        {
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, string.Format("ClientInstallationService.InstallServiceSelfUpdate(): Download in progress is {0}, Install in progress is {1}", isDownloadInProgress, isInstallInProgress));
            if (!isDownloadInProgress && !isInstallInProgress)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Set Install in progress flag to true");
                // Raised before the lock attempt so concurrent install calls back off.
                isInstallInProgress = true;
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate()");
                if (Monitor.TryEnter(updatesLock))
                {
                    try
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Monitor Enter with updatesLock");
                        // Tests the components URI, not the service URI, for presence, and then
                        // requires an .msi in the service download subfolder.
                        if (!String.IsNullOrEmpty(mClientServicesUpdater.ComponentsRemoteUpdateUri) && IsServiceUpdateDownloaded())
                        {
                            mClientServicesUpdater.InstallUpdates(new RemoteUriParameters(ClientServicesUpdater.ClientInstallationServiceXml, mClientServicesUpdater.ServiceRemoteUpdateUri), 0);
                        }
                    }
                    catch (Exception ex)
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.InstallServiceSelfUpdate(): Error occurred: " + ex.Message);
                    }
                    finally
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Reset Install in progress flag to false");
                        // Cleared in the finally, so it is reset even when the install throws.
                        isInstallInProgress = false;
                        Monitor.Exit(updatesLock);
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Monitor Exit with updatesLock");
                    }
                }
                else
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Monitor Enter whilst updatesLock active.");
                    // updatesLock is held elsewhere: the call waits for that work to end, releases
                    // the lock at once and installs nothing.
                    Monitor.Enter(updatesLock);
                    Monitor.Exit(updatesLock);
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Monitor Exit whilst updatesLock active.");
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Reset Install in progress flag to false");
                    isInstallInProgress = false;
                }
            }
            else
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallServiceSelfUpdate(): Installation in progress");
            }
        }

        /// <summary>
        /// Installs downloaded component updates and returns the failures reported by the updater;
        /// the list is empty when nothing is installed, when another operation is running or when
        /// an error occurs.
        /// </summary>
        public List<string> InstallComponentsUpdates(string keepLegacyProduct)
        {
            List<string> installFailures = new List<string>();
            try
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, String.Format("ClientInstallationService.InstallComponentsUpdates(): Download in progress is {0}, Install in progress is {1}", isDownloadInProgress, isInstallInProgress));
                if (!isDownloadInProgress && !isInstallInProgress)
                {
                    var keepLegacyProductInt = 0;
                    // A missing or non-numeric value gives 0, the same keep-legacy value the
                    // signed install paths pass.
                    if (!Int32.TryParse(keepLegacyProduct, out keepLegacyProductInt))
                    {
                        keepLegacyProductInt = 0;
                    }


                    // Unlike the other install methods, the install flag is not raised before this
                    // point, so it is set only once the lock is held and an install will really
                    // run.
                    if (Monitor.TryEnter(updatesLock))
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Monitor Enter.");
                        try
                        {
                            //check for updates only if server remote available
                            if (!string.IsNullOrEmpty(mClientServicesUpdater.ComponentsRemoteUpdateUri) && IsComponentsUpdateDownloaded())
                            {
                                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Set Install in progress flag to true");
                                isInstallInProgress = true;
                                mClientServicesUpdater.InstallUpdates(new RemoteUriParameters(ClientServicesUpdater.ClientServicesXml, mClientServicesUpdater.ComponentsRemoteUpdateUri), keepLegacyProductInt);
                                // The component status is cleared after installing, so
                                // GetComponentsUpdateStatus reports a fresh state afterwards.
                                mClientServicesUpdater.ComponentsUpdateStatus.Clear();
                                // Copies the failures and then clears the updater's list, so each
                                // failure is returned by exactly one call.
                                installFailures = new List<string>(mClientServicesUpdater.InstallFailuresList);
                                mClientServicesUpdater.InstallFailuresList.Clear();
                            }
                        }
                        catch (Exception ex)
                        {
                            // An install error is logged and the list returned stays empty.
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.InstallComponentsUpdates(): Error occurred: " + ex.ToString());
                        }
                        finally
                        {
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Reset Install in progress flag to false");
                            isInstallInProgress = false;
                            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Monitor Exit.");
                            Monitor.Exit(updatesLock);
                        }
                    }
                    else
                    {
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Monitor Enter whilst updatesLock active.");
                        // updatesLock is held elsewhere: this call waits for it, releases it and
                        // returns an empty list.
                        Monitor.Enter(updatesLock);
                        Monitor.Exit(updatesLock);
                        LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Monitor Exit whilst updatesLock active.");
                    }
                }
                else
                {
                    LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.InstallComponentsUpdates(): Installation in progress");
                }
            }
            catch (Exception ex)
            {
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, "ClientInstallationService.InstallComponentsUpdates(): Error:" + ex.Message);
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Warning, ex.StackTrace);
            }
            return installFailures;
        }

        /// <summary>
        /// Passes text from the web agent to the updater's log with a "JavaScript: " prefix; does
        /// nothing while the updater is null.
        /// </summary>
        public void LogWebAgent(string text)
        {
            if (mClientServicesUpdater != null)
            {
                mClientServicesUpdater.LogWebAgent("JavaScript: " + text);
            }
        }


        /// <summary>
        /// Forwards to the updater's logger and drops the record while mClientServicesUpdater is
        /// null, as it still is during the constructor's first log call.
        /// </summary>
        public void LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType levelType, string logRecord)
        {
            if (mClientServicesUpdater != null)
            {
                mClientServicesUpdater.LogWrite(levelType, logRecord);
            }
        }

        /// <summary>
        /// True when the service subfolder of the updater's download path exists and holds at least
        /// one file whose path contains ".msi"; the match is by substring and only the top level of
        /// that folder is searched.
        /// </summary>
        private bool IsServiceUpdateDownloaded()
        {
            bool isServiceUpdateDownloaded = false;
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.IsServiceUpdateDownloaded() entered");
            var installationServicePath = Path.Combine(mClientServicesUpdater.LocalDownloadPath, ClientServicesUpdater.ClientInstallationServiceFolderStr);

            if (Directory.Exists(installationServicePath))
            {
                // FirstOrDefault gives null when no file matches, which IsNullOrEmpty turns into
                // false.
                if (!string.IsNullOrEmpty(Directory.GetFiles(installationServicePath).FirstOrDefault(fileName => fileName.Contains(".msi"))))
                {
                    isServiceUpdateDownloaded = true;
                }
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.IsServiceUpdateDownloaded() result is " + isServiceUpdateDownloaded.ToString());
            }

            return isServiceUpdateDownloaded;
        }

        /// <summary>
        /// Same test on the top level of LocalDownloadPath itself; Directory.GetFiles does not
        /// search subfolders, so the service update's .msi in its subfolder is not counted here.
        /// </summary>
        private bool IsComponentsUpdateDownloaded()
        {
            bool isComponentsUpdateDownloaded = false;
            LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.IsComponentsUpdateDownloaded() entered");
            // A missing download folder gives false without throwing.
            if (Directory.Exists(mClientServicesUpdater.LocalDownloadPath))
            {
                if (!string.IsNullOrEmpty(Directory.GetFiles(mClientServicesUpdater.LocalDownloadPath).FirstOrDefault(fileName => fileName.Contains(".msi"))))
                {
                    isComponentsUpdateDownloaded = true;
                }
                LogWrite(global::BELLALIN.Interfaces.Logging.DebugLevelType.Verbose, "ClientInstallationService.IsComponentsUpdateDownloaded() result is " + isComponentsUpdateDownloaded.ToString());
            }
            return isComponentsUpdateDownloaded;
        }
    }
}

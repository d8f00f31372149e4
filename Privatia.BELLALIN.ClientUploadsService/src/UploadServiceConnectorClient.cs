using Privatia.BELLALIN.ClientServices.Common;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using BELLALIN.Interfaces.Logging;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ClientUploadsService.Properties;
using BELLALIN.Frameworks.Logging;
using System.Collections.Generic;
using Logger = BELLALIN.Frameworks.Logging.Logger;

namespace Privatia.BELLALIN.ClientUploadsService
{
    /// <summary>
    /// Upload service connector client handles messages between the ClientUploadsService and TouchPoint.Connector process
    /// </summary>
    public class UploadServiceConnectorClient
    {
        private TouchPointCommandPublisher publisher;
        private TouchPointEventSubscriber subscriber;
        private object _ScreenRecordingFoldersLock = new object();
        private string lastStatus = string.Empty;

        /// <summary>
        /// Initialises the connector client instance, that is the instance has been initialized
        /// and needs to be opened for connecting the service to the connector.
        /// </summary>
        public UploadServiceConnectorClient()
        {
            publisher = new TouchPointCommandPublisher();
            subscriber = new TouchPointEventSubscriber();
            subscriber.AutoReconnectDelay = 5000;
            publisher.AutoReconnectDelay = 5000;
            subscriber.AutoReconnectMaxAttempts = -1;
            publisher.AutoReconnectMaxAttempts = -1;
        }
        /// <summary>
        /// Opens the connection to the connector process at the given URL.
        /// </summary>
        /// <param name="url">URL of the connector.</param>
        public void Open(string url)
        {
            string connectorUrl = url;

            subscriber.Connected += subscriber_Connected;
            subscriber.Disconnected += subscriber_Disconnected;

            if (connectorUrl.Equals(""))
            {
                if (ConfigurationManager.AppSettings["TouchPointConnectorUrl"] != null && !ConfigurationManager.AppSettings["TouchPointConnectorUrl"].Contains("%"))
                {
                    connectorUrl = ConfigurationManager.AppSettings["TouchPointConnectorUrl"];
                }
                else
                {
                    connectorUrl = Settings.Default.ConnectorUrl;
                }
            }

            publisher.Open(connectorUrl);
            subscriber.Open(connectorUrl);
        }
        /// <summary>
        /// Closes the connection to the TouchPoint.Connector process.
        /// </summary>
        public void Close()
        {
            publisher.Close();
            subscriber.Close();
        }
        /// <summary>
        /// Handles subscriber 'Connected' event, which subscribes to messages.
        /// </summary>
        /// <param name="sender">Object which sent 'Connected' event.</param>
        /// <param name="e">Arguments passed with the event.</param>
        void subscriber_Connected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "UploadService connector client now connected to TouchPoint Connector");
            try
            {
                subscriber.Subscribe<StringData>("AddScreenRecordingTempDir", string.Empty, OnAddScreenRecordingTempDir);
                subscriber.Subscribe<ClientUploadData>("SetUploadServiceParameters", string.Empty, OnSetUploadServiceParameters);
                subscriber.Subscribe<StringData>("GetUploadStatus", string.Empty, OnGetUploadStatus);
             }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel0, "UploadService connector client encountered error whilst subscribing to TouchPoint commands: " + ex.Message);
            }
        }

        void OnGetUploadStatus(StringData data)
        {
            UpdateUploadServiceStatus(lastStatus);
        }
        /// <summary>
        /// Handles message 'SetUploadServiceParameters' by updating upload service configuration parameters
        /// and then writes these values to the config file.
        /// </summary>
        /// <param name="data">Data received when the event is published.</param>
        void OnSetUploadServiceParameters(ClientUploadData data)
        {
            try
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "Setting screen recording virtual directory to: " + data.ScreenRecordingVirtualDir);

                var adjustedAffinity = string.Empty;
                if (String.IsNullOrEmpty(data.UploadServiceProcessAffinity))
                {
                    adjustedAffinity = "all processors";
                }
                else
                {
                    adjustedAffinity = data.UploadServiceProcessAffinity;
                }
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel3, "Setting upload service priority to " + data.UploadServiceProcessPriority + " and affinity(cpu selection) to: " + adjustedAffinity);

                UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory = data.ScreenRecordingVirtualDir;

                using (var process = Process.GetCurrentProcess())
                {
                    //Sets the priority class of the current process
                    ProcessConfigurationHelper.SetProcessPriority(process, data.UploadServiceProcessPriority);
                    //Sets the affinity(cpu selection) of the current process
                    ProcessConfigurationHelper.SetProcessAffinity(process, data.UploadServiceProcessAffinity);

                    var uploadServiceConfModel = new UploadServiceConfigModel
                    {
                        ScreenrecordingVirtualDir = UploadFileHelper.GetInstance().ScreenRecordingVirtualDirectory,
                        UploadServiceProcessPriority = process.PriorityClass.ToString(),
                        UploadServiceProcessAffinity = process.ProcessorAffinity.ToInt64()
                    };

                    FileHelper<UploadServiceConfigModel>.WriteToJsonFile(UploadServiceConstants.UploadServiceConfigFilePath, uploadServiceConfModel);
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, @"Failed to update upload service parameters. Error: " + ex.ToString());
            }
        }
        /// <summary>
        /// Updates the Screen recording directory list
        /// </summary>
        /// <param name="data">Data received when the event is published.</param>
        void OnAddScreenRecordingTempDir(StringData data)
        {
            lock (_ScreenRecordingFoldersLock)
            {
                var tempFolder = data.Value;
                //We don't want duplicates
                if (!UploadFileHelper.GetInstance().ScreenRecordingTempDir.Contains(tempFolder))
                {
                    UploadFileHelper.GetInstance().ScreenRecordingTempDir.Add(tempFolder);
                    var userRecordingPaths = UploadFileHelper.GetInstance().ScreenRecordingTempDir.Select(item => new UserRecordingPath { Path = item });
                    FileHelper<IEnumerable<UserRecordingPath>>.WriteToJsonFile(UploadServiceConstants.UserRecordingsFoldersConfigFilePath, userRecordingPaths);
                }
            }
        }

        /// <summary>
        /// Handles subscriber 'Disconnected' event.
        /// </summary>
        /// <param name="sender">Object which sent 'Disconnected' event.</param>
        /// <param name="e">Arguments passed with the event.</param>
        void subscriber_Disconnected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(DebugLevelType.DebugLevel1, "Subscriber disconnected");
        }
        /// <summary>
        /// Publishes UploadServiceStatus 
        /// </summary>
        /// <param name="status"></param>
        public void UpdateUploadServiceStatus(string status)
        {
            lastStatus = status;
            publisher.Publish<ConnectorAPI.App.StringData>("UpdateUploadStatus", "", new ConnectorAPI.App.StringData { Value = status});
        }
    }
}

using System;
using System.Collections.Generic;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Carries the window's StartRecording and StopRecording messages from the TouchPoint connector
    /// to the service, and answers each with a ScreenRecordingStatus message.
    /// </summary>
    public class ScreenRecordingConnectorClient
    {
        private readonly ScreenRecordingService _service;
        private readonly string _windowId;
        private TouchPointCommandPublisher publisher = new TouchPointCommandPublisher();
        private TouchPointEventSubscriber subscriber = new TouchPointEventSubscriber();

        public ScreenRecordingConnectorClient(ScreenRecordingService service, string windowId)
        {
            _service = service;
            _windowId = windowId;
            subscriber.AutoReconnectDelay = 5000;
            publisher.AutoReconnectDelay = 5000;
            subscriber.AutoReconnectMaxAttempts = -1;
            publisher.AutoReconnectMaxAttempts = -1;
        }

        public void Open(string url)
        {
            subscriber.Connected += subscriber_Connected;
            publisher.Open(url);
            subscriber.Open(url);
        }

        public void Close()
        {
            publisher.Close();
            subscriber.Close();
        }

        void subscriber_Connected(object sender, EventArgs e)
        {
            subscriber.Subscribe<StartRecordingData>("StartRecording", _windowId, data => PublishStatus("StartRecording", () => _service.StartRecording(data.CallRecordings)));
            subscriber.Subscribe<StopRecordingData>("StopRecording", _windowId, data => PublishStatus("StopRecording", () => _service.StopRecording(data.TerminatedTime, data.CallsIds)));
        }

        void PublishStatus(string operation, Func<List<CallRecordingStatus>> run)
        {
            try
            {
                Logger.Instance.WriteLine(DebugLevelType.Informational, $"ScreenRecordingConnectorClient: {operation} for calls {string.Join(", ", run().ConvertAll(item => item.CallId))}");
            }
            catch (Exception ex)
            {
                Logger.Instance.WriteLine(DebugLevelType.Error, $"ScreenRecordingConnectorClient: {operation} failed: {ex}");
            }
            publisher.Publish("ScreenRecordingStatus", _windowId, new ScreenRecordingStatusData
            {
                IsRecording = _service.IsRecording(),
                CurrentlyRecordedCall = _service.CurrentlyRecordedCall,
                CallsRecordingStatus = _service.CallsRecordingStatus.ToArray()
            });
        }
    }
}

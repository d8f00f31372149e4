/*
 * Meters the live level of a chosen microphone and publishes it through the connector client.
 * StartVisualization picks the first active capture endpoint whose friendly name starts with the
 * given name. It starts a WasapiCapture on that endpoint, sets the scaling ratio, and starts a 100
 * ms timer. On each tick, SampleMicrophoneVolume reads the endpoint's peak meter, scales it and
 * publishes it. StopVisualization disposes the timer and the capture. Start and stop use a
 * double-checked lock on isVisualizing, so repeated calls have no effect.
 */
using System;
using System.Linq;
using System.Threading;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI.SIP;
using NAudio.CoreAudioApi;

namespace Privatia.BELLALIN.SIPService
{
    internal class MicrophoneVisualization
    {
        /// <summary>
        /// Created on each start and disposed in StopVisualization. Its recorded data is never read
        /// here.
        /// </summary>
        private WasapiCapture wasapiCapture;
        private bool isVisualizing;
        private Timer samplingTimer;
        private IConnectorClient rtfClient;
        /// <summary>
        /// Holds the last published peak. It lets one trailing 0 go out after the level drops, and
        /// after that zeros are no longer published.
        /// </summary>
        private int lastVolumeSamplePeak;
        private bool isMicrophoneMuted;
        /// <summary>
        /// Equals volume / 65500. Example: a volume of 32750 gives 0.5, which halves every
        /// published peak.
        /// </summary>
        private float microphoneRatio;
        private FileLog mFileLog;
        private object lockObj = new object();

        public MicrophoneVisualization(IConnectorClient rtfClient, FileLog fileLog, int microphoneVolume)
        {
            this.rtfClient = rtfClient;
            this.mFileLog = fileLog;
            // isVisualizing is still false at this point, so this call only logs. The ratio stays
            // 0 until StartVisualization sets it.
            this.SetMicrophoneRatio(microphoneVolume);
        }

        public bool IsMicrophoneMuted
        {
            get
            {
                return this.isMicrophoneMuted;
            }

            set
            {
                this.isMicrophoneMuted = value;
            }
        }

        public void SetMicrophoneRatio(int microphoneVolume)
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.SetMicrophoneRatio() called");
            // Calls made while stopped are ignored. StartVisualization applies the volume again
            // when it starts.
            if (this.isVisualizing && this.wasapiCapture != null)
            {
                this.microphoneRatio = microphoneVolume / (float)65500;
                mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.SetMicrophoneRatio() setting microphone ratio to: " + this.microphoneRatio.ToString());
            }
        }

        public void StartVisualization(int microphoneId, string microphoneName, int microphoneVolume)
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.StartVisualization() called");

            // Double-checked: the unlocked read skips the lock on the common path, and the locked
            // read stops two callers from both starting.
            if (!isVisualizing)
            {
                lock(lockObj)
                {
                    if (!isVisualizing)
                    {
                        mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.StartVisualization() starts");
                        // The endpoint is matched by name prefix only.
                        var device = FindDevice(microphoneId, microphoneName);
                        if (device != null)
                        {
                            this.wasapiCapture = new WasapiCapture(device);
                            this.wasapiCapture.StartRecording();
                            // The flag must be set before SetMicrophoneRatio, because that method
                            // writes the ratio only while isVisualizing is true and the capture is
                            // non-null.
                            this.isVisualizing = true;
                            this.SetMicrophoneRatio(microphoneVolume);
                            // The first tick runs immediately (due time 0) and then every 100 ms.
                            // The MMDevice is passed as the timer state.
                            this.samplingTimer = new Timer(this.SampleMicrophoneVolume, device, 0, 100);
                        }
                        else
                        {
                            mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.StartVisualization() throw DeviceNotFound");
                            // The lock statement releases lockObj as this exception leaves the
                            // block. isVisualizing stays false, so a later call can try again.
                            throw new Exception("DeviceNotFound");
                        }
                    }
                }
            }
        }

        public void StopVisualization()
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.StopVisualization() called");
            if (this.isVisualizing)
            {
                lock (lockObj)
                {
                    if(this.isVisualizing)
                    {
                        mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.StopVisualization() starts");
                        // The flag is cleared first, so a second caller waiting on the lock sees
                        // false and returns.
                        this.isVisualizing = false;
                        this.samplingTimer.Dispose();
                        try
                        {
                            this.wasapiCapture.StopRecording();
                        }
                        catch (Exception e)
                        {
                            mFileLog.WriteLine(DebugLevelType.Error, "MicrophoneVisualization.StopVisualization() exception: " + e.Message);
                            // The exception is rethrown after logging. The finally block still
                            // disposes the capture.
                            throw;
                        }
                        finally
                        {
                            this.wasapiCapture.Dispose();
                        }
                    }
                }
            }
        }

        private void SampleMicrophoneVolume(object device)
        {
            var meteringDevice = device as MMDevice;
            // Nothing is published while the endpoint itself is muted or the muted flag is set.
            // lastVolumeSamplePeak is left unchanged.
            if (meteringDevice != null && !meteringDevice.AudioEndpointVolume.Mute && !this.isMicrophoneMuted)
            {
                int peak;

                try
                {
                    // MasterPeakValue is in the 0–1 range. Example: 0.4 × 100 × ratio 0.5 = 20. A
                    // metering failure counts as 0.
                    peak = (int)Math.Round(meteringDevice.AudioMeterInformation.MasterPeakValue * 100 * this.microphoneRatio);
                }
                catch(Exception e)
                {
                    mFileLog.WriteLine(DebugLevelType.Error, "MicrophoneVisualization.MicrophoneVisualization.SampleMicrophoneVolume() exception: " + e.Message);
                    peak = 0;
                }
                
                // Example: peaks 20, 0, 0 publish 20, then 0, and the third sample is skipped
                // because both values are 0.
                if (peak > 0 || this.lastVolumeSamplePeak > 0)
                {
                    mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.SampleMicrophoneVolume() publishing volume Sample Peak = " + peak.ToString());
                    this.rtfClient.Publish<int>(EventConsts.MICROPHONE_VOLUME_PEAK_SAMPLE, peak);
                    this.lastVolumeSamplePeak = peak;
                }
            }
        }

        private MMDevice FindDevice(int microphoneId, string microphoneName)
        {
            try
            {
                mFileLog.WriteLine(DebugLevelType.Detail, "MicrophoneVisualization.FindDevice() called");               
                // A new enumerator is created on each call. The first active capture endpoint
                // whose FriendlyName starts with the name wins. Any failure returns null, which
                // StartVisualization turns into DeviceNotFound.
                return new MMDeviceEnumerator().EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.Active).FirstOrDefault(device => device.FriendlyName.StartsWith(microphoneName));
            }
            catch(Exception e)
            {
                mFileLog.WriteLine(DebugLevelType.Error, "MicrophoneVisualization.FindDevice() exception: " + e.Message);
                return null;
            }
        }
    }
}

/*
 * Plays "ring.wav" from the working directory on the first active render endpoint whose friendly
 * name starts with the given name. Playback uses WasapiOut in shared mode with event sync. The
 * reader's volume is speakerVolume / 65500, and SetSpeakerVolume can change it during playback.
 * When the output raises PlaybackStopped, the handler releases the resources and publishes a
 * playback-stopped event. Start and stop use a double-checked lock on isPlaying, so a repeated
 * start or stop has no effect.
 */
using System;
using System.Linq;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.Connector.Common;
using Privatia.BELLALIN.ConnectorAPI.SIP;
using NAudio.CoreAudioApi;
using NAudio.Wave;

namespace Privatia.BELLALIN.SIPService
{
    public class RingtonePlayback
    {
        private WasapiOut wasapiOut;
        private AudioFileReader audio;
        private bool isPlaying;
        private IConnectorClient rtfClient;
        private bool isSpeakerMuted;
        private FileLog mFileLog;
        private object lockObj = new object();

        public RingtonePlayback(IConnectorClient rtfClient, FileLog fileLog)
        {
            this.rtfClient = rtfClient;
            this.mFileLog = fileLog;
        }

        public bool IsSpeakerMuted
        {
            get
            {
                return this.isSpeakerMuted;
            }

            set
            {
                this.isSpeakerMuted = value;
            }
        }

        public void StartPlayingRingtone(int speakerVolume, int outputDeviceId, string outputDeviceName)
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.StartPlayingRingtone() called");

            if (!isPlaying)
            {
                lock(lockObj)
                {
                    if (!isPlaying)
                    {
                        mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.StartPlayingRingtone() starts");
                        var device = FindDevice(outputDeviceId, outputDeviceName);
                        if (device != null)
                        {
                            // Arguments are: device, shared mode, useEventSync true, latency 0.
                            this.wasapiOut = new WasapiOut(device, AudioClientShareMode.Shared, true, 0);
                            // A relative path, so it resolves against the process's current
                            // working directory.
                            string fileName = "ring.wav";
                            if (System.IO.File.Exists(fileName))
                            {
                                this.audio = new AudioFileReader(fileName);
                                // Example: 65500 gives 1.0 and 32750 gives 0.5. SetSpeakerVolume
                                // uses the same scale.
                                this.audio.Volume = speakerVolume / (float)65500;
                                this.wasapiOut.Init(this.audio);
                                this.isPlaying = true;
                                // The handler is attached before Play, so an end of playback that
                                // happens at once is still seen.
                                this.wasapiOut.PlaybackStopped += this.RingtonePlaybackStopped;
                                this.wasapiOut.Play();
                            }
                            else
                            {
                                mFileLog.WriteLine(DebugLevelType.Error, "RingtonePlayback.StartPlayingRingtone() throw FileNotFoundException");
                                // The output was already created but is not stored for later use,
                                // so it is disposed here before throwing.
                                this.wasapiOut.Dispose();
                                throw new Exception("FileNotFoundException");
                            }
                        }
                        else
                        {
                            mFileLog.WriteLine(DebugLevelType.Error, "RingtonePlayback.StartPlayingRingtone() throw DeviceNotFound");
                            throw new Exception("DeviceNotFound");
                        }
                    }
                }
            }
        }

        public void StopPlayingRingtone()
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.StopPlayingRingtone() called");
            if (isPlaying)
            {
                lock(lockObj)
                {
                    if (isPlaying)
                    {
                        mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.StopPlayingRingtone() starts");
                        // Cleared before Stop so that the PlaybackStopped handler, which calls
                        // this method again, sees false and returns. This holds whether it runs on
                        // this thread (the lock is reentrant) or waits on another one.
                        this.isPlaying = false;
                        try
                        {
                            this.wasapiOut.Stop();
                        }
                        catch
                        {
                            throw;
                        }
                        finally
                        {
                            // Runs even when Stop throws, so both the file reader and the output
                            // are released before the exception propagates.
                            this.audio.Dispose();
                            this.wasapiOut.Dispose();
                        }
                    }
                }
            }
        }

        public void SetSpeakerVolume(int speakerVolume)
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.SetSpeakerVolume() called");
            // Ignored when nothing is playing. The next StartPlayingRingtone call sets the volume
            // from its own argument.
            if (this.isPlaying && this.audio != null)
            {
                this.audio.Volume = speakerVolume / (float)65500;
                mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.SetSpeakerVolume volume set to " + this.audio.Volume.ToString());
            }
        }

        /// <summary>
        /// If the file played to its end, isPlaying is still true and this call releases the reader
        /// and the output. If StopPlayingRingtone already ran, it returns at once. The event is
        /// published in both cases.
        /// </summary>
        private void RingtonePlaybackStopped(object sender, StoppedEventArgs e)
        {
            mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.RingtonePlaybackStopped() called");
            this.StopPlayingRingtone();
            this.rtfClient.Publish<string>(EventConsts.PLAYBACK_STOPPED_EVENT, "");
        }

        private MMDevice FindDevice(int speakersId, string speakersName)
        {
            try
            {
                mFileLog.WriteLine(DebugLevelType.Detail, "RingtonePlayback.FindDevice() called");
                // Same name-prefix lookup as the microphone, but over active render endpoints. Any
                // failure returns null, which leads to DeviceNotFound.
                return new MMDeviceEnumerator().EnumerateAudioEndPoints(DataFlow.Render, DeviceState.Active).FirstOrDefault(device => device.FriendlyName.StartsWith(speakersName));
            }
            catch (Exception e)
            {
                mFileLog.WriteLine(DebugLevelType.Error, "RingtonePlayback.FindDevice() exception: " + e.Message);
                return null;
            }
        }
    }
}

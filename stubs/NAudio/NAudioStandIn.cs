// Stand-in for the Windows audio devices behind the NAudio calls of 019 (Core Audio endpoints,
// WASAPI capture and playback), which cannot run off Windows; a Windows build references NAudio
// 1.10.0 instead. Only the members 019 calls. The endpoints are the lines of AudioDevices.txt in
// the working directory, Flow|State|Id|Name|Peak (Flow Capture or Render, State a DeviceState name,
// Peak the level the endpoint's meter reads, 0 to 1, read anew at each reading); a registered notification client hears of
// every change to that file (polled every 200 ms) as Core Audio would report it. Playback reads
// the wave file at its real rate into no speaker and then reports that it stopped.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using NAudio.CoreAudioApi.Interfaces;
using NAudio.Wave;

namespace NAudio.CoreAudioApi.Interfaces
{
    public interface IMMNotificationClient
    {
        void OnDeviceStateChanged(string deviceId, DeviceState newState);
        void OnDeviceAdded(string pwstrDeviceId);
        void OnDeviceRemoved(string deviceId);
        void OnDefaultDeviceChanged(DataFlow flow, Role role, string defaultDeviceId);
        void OnPropertyValueChanged(string pwstrDeviceId, PropertyKey key);
    }
}

namespace NAudio.CoreAudioApi
{
    public enum DataFlow { Render, Capture, All }

    public enum Role { Console, Multimedia, Communications }

    [Flags]
    public enum DeviceState { Active = 1, Disabled = 2, NotPresent = 4, Unplugged = 8, All = 15 }

    public enum AudioClientShareMode { Shared, Exclusive }

    public struct PropertyKey
    {
        public Guid formatId;
        public int propertyId;
    }

    public class AudioEndpointVolume
    {
        public bool Mute { get; set; }
    }

    public class AudioMeterInformation
    {
        internal Func<float> Peak;

        /// <summary>Read from the device's current line.</summary>
        public float MasterPeakValue { get { return Peak(); } }
    }

    public class MMDevice
    {
        public string ID { get; internal set; }
        public string FriendlyName { get; internal set; }
        public DeviceState State { get; internal set; }
        public DataFlow DataFlow { get; internal set; }
        public AudioEndpointVolume AudioEndpointVolume { get; } = new AudioEndpointVolume();
        public AudioMeterInformation AudioMeterInformation { get; } = new AudioMeterInformation();
    }

    public class MMDeviceEnumerator
    {
        private const string DevicesFile = "AudioDevices.txt";
        private readonly string path = Path.GetFullPath(DevicesFile);
        private readonly List<IMMNotificationClient> clients = new List<IMMNotificationClient>();
        private Timer watcher;
        private Dictionary<string, MMDevice> known;

        private IEnumerable<string[]> Lines()
        {
            string[] lines;
            try { lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0]; }
            catch (IOException) { lines = new string[0]; }
            return lines.Select(l => l.Split('|')).Where(f => f.Length >= 4);
        }

        private List<MMDevice> Read()
        {
            return Lines().Select(f => new MMDevice
            {
                DataFlow = (DataFlow)Enum.Parse(typeof(DataFlow), f[0]),
                State = (DeviceState)Enum.Parse(typeof(DeviceState), f[1]),
                ID = f[2],
                FriendlyName = f[3],
                AudioMeterInformation = { Peak = () => Lines().Where(g => g[2] == f[2])
                    .Select(g => g.Length > 4 && g[4] != "" ? float.Parse(g[4], CultureInfo.InvariantCulture) : 0).FirstOrDefault() }
            }).ToList();
        }

        public IEnumerable<MMDevice> EnumerateAudioEndPoints(DataFlow dataFlow, DeviceState dwStateMask)
        {
            return Read().Where(d => (dataFlow == DataFlow.All || d.DataFlow == dataFlow) && (d.State & dwStateMask) != 0).ToList();
        }

        public MMDevice GetDevice(string id)
        {
            MMDevice device = Read().FirstOrDefault(d => d.ID == id);
            if (device == null)
                throw new ArgumentException("Element not found", nameof(id));
            return device;
        }

        public int RegisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            lock (clients)
            {
                clients.Add(client);
                if (watcher == null)
                {
                    known = Read().ToDictionary(d => d.ID);
                    watcher = new Timer(Poll, null, 200, 200);
                }
            }
            return 0;
        }

        public int UnregisterEndpointNotificationCallback(IMMNotificationClient client)
        {
            lock (clients)
            {
                clients.Remove(client);
                if (clients.Count == 0 && watcher != null)
                {
                    watcher.Dispose();
                    watcher = null;
                }
            }
            return 0;
        }

        private void Poll(object state)
        {
            if (!Monitor.TryEnter(clients))
                return;
            try
            {
                Dictionary<string, MMDevice> now = Read().ToDictionary(d => d.ID);
                foreach (MMDevice device in now.Values)
                {
                    MMDevice before;
                    if (!known.TryGetValue(device.ID, out before))
                        clients.ForEach(c => c.OnDeviceAdded(device.ID));
                    if (before == null || before.State != device.State)
                        clients.ForEach(c => c.OnDeviceStateChanged(device.ID, device.State));
                }
                foreach (string id in known.Keys.Where(id => !now.ContainsKey(id)))
                    clients.ForEach(c => c.OnDeviceRemoved(id));
                known = now;
            }
            finally
            {
                Monitor.Exit(clients);
            }
        }
    }

    /// <summary>Capture from an endpoint: nothing is recorded, its meter is read from the device.</summary>
    public class WasapiCapture : IDisposable
    {
        public WasapiCapture(MMDevice captureDevice) { }
        public void StartRecording() { }
        public void StopRecording() { }
        public void Dispose() { }
    }
}

namespace NAudio.Wave
{
    public class WaveFormat
    {
        public int AverageBytesPerSecond { get; internal set; }
    }

    public interface IWaveProvider
    {
        WaveFormat WaveFormat { get; }
        int Read(byte[] buffer, int offset, int count);
    }

    public class StoppedEventArgs : EventArgs
    {
        public Exception Exception { get; }
    }

    /// <summary>A PCM .wav file: its format and its data chunk.</summary>
    public class AudioFileReader : IWaveProvider, IDisposable
    {
        private readonly BinaryReader reader;
        private long remaining;

        public AudioFileReader(string fileName)
        {
            reader = new BinaryReader(File.OpenRead(fileName));
            if (new string(reader.ReadChars(4)) != "RIFF" || reader.ReadInt32() < 0 || new string(reader.ReadChars(4)) != "WAVE")
                throw new FormatException("Not a WAVE file - no RIFF header");
            while (true)
            {
                string chunk = new string(reader.ReadChars(4));
                int length = reader.ReadInt32();
                if (chunk == "data")
                {
                    remaining = length;
                    break;
                }
                byte[] data = reader.ReadBytes(length);
                if (chunk == "fmt ")
                    WaveFormat = new WaveFormat { AverageBytesPerSecond = BitConverter.ToInt32(data, 8) };
            }
            if (WaveFormat == null)
                throw new FormatException("Invalid WAV file - No fmt chunk found");
        }

        public WaveFormat WaveFormat { get; }

        public float Volume { get; set; } = 1;

        public int Read(byte[] buffer, int offset, int count)
        {
            int read = reader.Read(buffer, offset, (int)Math.Min(count, remaining));
            remaining -= read;
            return read;
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }

    public class WasapiOut : IDisposable
    {
        private IWaveProvider source;
        private volatile bool stopping;

        public event EventHandler<StoppedEventArgs> PlaybackStopped;

        public WasapiOut(NAudio.CoreAudioApi.MMDevice device, NAudio.CoreAudioApi.AudioClientShareMode shareMode, bool useEventSync, int latency) { }

        public void Init(IWaveProvider waveProvider)
        {
            source = waveProvider;
        }

        /// <summary>Plays in the background, a tenth of a second at a time, until the end or Stop.</summary>
        public void Play()
        {
            stopping = false;
            new Thread(() =>
            {
                byte[] buffer = new byte[Math.Max(1, source.WaveFormat.AverageBytesPerSecond / 10)];
                try
                {
                    while (!stopping && source.Read(buffer, 0, buffer.Length) > 0)
                        Thread.Sleep(100);
                }
                catch (ObjectDisposedException) { }
                PlaybackStopped?.Invoke(this, new StoppedEventArgs());
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            stopping = true;
        }

        public void Dispose()
        {
            stopping = true;
        }
    }
}

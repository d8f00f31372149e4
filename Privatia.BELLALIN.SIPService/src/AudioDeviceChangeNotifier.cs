/*
 * Watches Windows audio endpoints through NAudio's notification callback and keeps two maps of
 * active devices, one for capture and one for render. The constructor registers the callback and
 * then fills both maps with the endpoints that are active at that moment. Most callbacks only log
 * and forward to a matching public event. OnDeviceStateChanged runs under a lock: it raises the
 * generic event, then input or output events for tracked IDs, then updates the maps. Dispose
 * unregisters the callback so no further notifications arrive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using NAudio.CoreAudioApi;
using NAudio.CoreAudioApi.Interfaces;

namespace Privatia.BELLALIN.SIPService
{
    internal class AudioDeviceChangeNotifier : IMMNotificationClient, IDisposable
    {
        /// <summary>
        /// Kept for the object's lifetime because both the callback registration and the later
        /// GetDevice lookups go through this one enumerator.
        /// </summary>
        private readonly MMDeviceEnumerator _deviceEnum = new MMDeviceEnumerator();
        /// <summary>
        /// Keyed by endpoint ID. These maps supply the FriendlyName passed to the input and output
        /// events, so a device's name is read from the MMDevice stored when it was added.
        /// </summary>
        private readonly Dictionary<string, MMDevice> _captureDevices = new Dictionary<string, MMDevice>();
        private readonly Dictionary<string, MMDevice> _renderDevices = new Dictionary<string, MMDevice>();

        /// <summary>
        /// Makes concurrent OnDeviceStateChanged calls run one at a time, so the ContainsKey checks
        /// and the Add/Remove steps on the maps cannot interleave.
        /// </summary>
        private readonly object _lockObj = new object();

        /// <summary>
        /// Optional: every log call uses ?., so leaving this null turns logging off without errors.
        /// </summary>
        public FileLog Logger { get; set; }

        public event InputDeviceStateChangedHandler InputDeviceStateChanged;

        public event OutputDeviceStateChangedHandler OutputDeviceStateChanged;

        public delegate void DefaultDeviceChangedHandler(DataFlow dataFlow, Role deviceRole, string defaultDeviceId);

        public delegate void DeviceAddedHandler(string deviceId);

        public delegate void DeviceRemovedHandler(string deviceId);

        public delegate void DeviceStateChangedHandler(string deviceId, DeviceState newState);

        public delegate void PropertyValueChangedHandler(string deviceId);

        public delegate void InputDeviceStateChangedHandler(string deviceId, string deviceName, DeviceState newState);

        public delegate void OutputDeviceStateChangedHandler(string deviceId, string deviceName, DeviceState newState);

        public AudioDeviceChangeNotifier()
        {
            // The Core Audio MMDevice API needs OS major version 6 (Vista) or later, so older
            // systems fail here before any COM object is used.
            if (Environment.OSVersion.Version.Major < 6)
            {
                throw new NotSupportedException("This functionality is only supported on Windows Vista or newer.");
            }

            _deviceEnum.RegisterEndpointNotificationCallback(this);

            // Asks for all states and then keeps only Active ones. ToList materializes the list
            // before the map is filled.
            foreach (var device in _deviceEnum.EnumerateAudioEndPoints(DataFlow.Capture, DeviceState.All).Where(x => x.State == DeviceState.Active).ToList())
            {
                _captureDevices.Add(device.ID, device);
            }

            foreach (var device in _deviceEnum.EnumerateAudioEndPoints(DataFlow.Render, DeviceState.All).Where(x => x.State == DeviceState.Active).ToList())
            {
                _renderDevices.Add(device.ID, device);
            }
        }

        public event DefaultDeviceChangedHandler DefaultDeviceChanged;

        /// <summary>
        /// Only logs and forwards. The maps are not touched, so a change of default device does not
        /// change what is tracked.
        /// </summary>
        public void OnDefaultDeviceChanged(DataFlow dataFlow, Role deviceRole, string defaultDeviceId)
        {
            Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDefaultDeviceChanged - dataFlow: {dataFlow}, deviceRole: {deviceRole}, defaultDeviceId: {defaultDeviceId}");
            DefaultDeviceChanged?.Invoke(dataFlow, deviceRole, defaultDeviceId);
        }

        public event DeviceAddedHandler DeviceAdded;

        public void OnDeviceAdded(string deviceId)
        {
            Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDeviceAdded - deviceId: {deviceId}");
            DeviceAdded?.Invoke(deviceId);
        }

        public event DeviceRemovedHandler DeviceRemoved;

        public void OnDeviceRemoved(string deviceId)
        {
            Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDeviceRemoved - deviceId: {deviceId}");
            DeviceRemoved?.Invoke(deviceId);
        }

        public event DeviceStateChangedHandler DeviceStateChanged;

        /// <summary>
        /// Order matters here: the input and output events use the name from the map, so they must
        /// be raised before any removal below takes the entry away.
        /// </summary>
        public void OnDeviceStateChanged(string deviceId, DeviceState newState)
        {
            lock (_lockObj)
            {
                Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDeviceStateChanged - deviceId: {deviceId}, newState: {newState}");
                DeviceStateChanged?.Invoke(deviceId, newState);

                bool inputChanged = false;
                bool outputChanged = false;

                // The capture and render checks are independent, so an ID found in both maps would
                // raise both events.
                if (_captureDevices.ContainsKey(deviceId))
                {
                    inputChanged = true;
                    Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDeviceStateChanged.INPUT - deviceId: {deviceId}, newState: {newState}");
                    InputDeviceStateChanged?.Invoke(deviceId, _captureDevices[deviceId].FriendlyName, newState);
                }

                if (_renderDevices.ContainsKey(deviceId))
                {
                    outputChanged = true;
                    Logger?.WriteLine(DebugLevelType.Info, $"AudioDeviceChangeNotifier.OnDeviceStateChanged.OUTPUT - deviceId: {deviceId}, newState: {newState}");
                    OutputDeviceStateChanged?.Invoke(deviceId, _renderDevices[deviceId].FriendlyName, newState);
                }

                // A new ID is added when it reports Active; a tracked one that goes away is
                // dropped from its map.
                if (!inputChanged && !outputChanged || newState != DeviceState.Active)
                {
                    if (newState == DeviceState.Active)
                    {
                        // Reached only for an untracked ID reporting Active. The endpoint's
                        // DataFlow decides which map receives it.
                        MMDevice device = _deviceEnum.GetDevice(deviceId);

                        if (device.DataFlow == DataFlow.Capture)
                        {
                            inputChanged = true;
                            // This Add cannot hit a duplicate key: in this branch the ID was found
                            // in neither map.
                            _captureDevices.Add(deviceId, device);
                            InputDeviceStateChanged?.Invoke(deviceId, _captureDevices[deviceId].FriendlyName, newState);
                        }
                        else if (device.DataFlow == DataFlow.Render)
                        {
                            outputChanged = true;
                            _renderDevices.Add(deviceId, device);
                            OutputDeviceStateChanged?.Invoke(deviceId, _renderDevices[deviceId].FriendlyName, newState);
                        }
                    }
                    else if (newState == DeviceState.Disabled || newState == DeviceState.NotPresent || newState == DeviceState.Unplugged)
                    {
                        // Capture is checked first. Because of the else, an ID present in both
                        // maps is removed only from the capture map.
                        if (_captureDevices.ContainsKey(deviceId))
                        {
                            inputChanged = true;
                            _captureDevices.Remove(deviceId);
                        }
                        else if (_renderDevices.ContainsKey(deviceId))
                        {
                            outputChanged = true;
                            _renderDevices.Remove(deviceId);
                        }
                    }
                }
            }
        }

        public event PropertyValueChangedHandler PropertyValueChanged;

        /// <summary>
        /// Only the device ID is forwarded. The property key is dropped and nothing is logged.
        /// </summary>
        public void OnPropertyValueChanged(string deviceId, PropertyKey propertyKey)
        {
            PropertyValueChanged?.Invoke(deviceId);
        }

        /// <summary>
        /// Only unregisters the callback. The maps and the enumerator are left as they are.
        /// </summary>
        public void Dispose()
        {
            _deviceEnum.UnregisterEndpointNotificationCallback(this);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using Privatia.BELLALIN.ClientServices.AppControl;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// One ffmpeg capture process writing one video file in TempRecDir, and the calls recorded in it.
    /// </summary>
    public class FFmpegRecorder
    {
        /// <summary>
        /// Capture input of ffmpeg: the "FfmpegInput" setting (environment variables expanded when
        /// capture starts), by default the Windows desktop.
        /// </summary>
        public static string Input = ConfigurationManager.AppSettings["FfmpegInput"] ?? "-f gdigrab -i desktop";

        public Dictionary<string, RecordingCallInfo> _recordingCallsOnProgressList = new Dictionary<string, RecordingCallInfo>();
        public List<RecordingCallInfo> _recordingCallsEndList = new List<RecordingCallInfo>();
        public int _processId;
        public string _fileName;
        public string _descFileName;
        public DateTime _sessionIntervalStart;
        public bool _isRunning;
        public bool _isStopping;
        public Process _process;

        private int _fps;
        private int _imageQuality;

        public void InitiateFilesNames(string targetFileName)
        {
            _fileName = Path.Combine(Defaults.TempRecDir, targetFileName + ".mp4");
            _descFileName = Path.Combine(Defaults.TempRecDir, targetFileName + ".json");
        }

        /// <summary>
        /// Both arguments are keys of ParameterMappings: fps 0-19 gives 1-20 frames per second,
        /// image quality 0-5 gives 100-50 percent of the screen size.
        /// </summary>
        public void SetRecordingParams(int fps, int imageQualityRatio)
        {
            ParameterMappings mappings = new ParameterMappings();
            _fps = mappings.fpsMapping[fps];
            _imageQuality = mappings.imageQualityMapping[imageQualityRatio];
        }

        public void StartScreenCapture()
        {
            string input = AppUtils.GetExpandedEnvironmentValue(Input);
            // The scaled picture keeps its aspect ratio within MaxScreenWidth x MaxScreenHeight. A small
            // probe size lets ffmpeg write from the first frame instead of probing the input for 5 s.
            string arguments = string.Format("-hide_banner -loglevel error -y -framerate {0} -probesize 32 {1} -vf \"scale=w='min({2},iw*{3}/100)':h='min({4},ih*{3}/100)':force_original_aspect_ratio=decrease:force_divisible_by=2\" -c:v libx264 -preset ultrafast -pix_fmt yuv420p -g {5} \"{6}\"",
                _fps, input, Constants.MaxScreenWidth, _imageQuality, Constants.MaxScreenHeight, Defaults.KeyFrameInterval, Path.GetFullPath(_fileName));
            Logger.Instance.WriteLine(DebugLevelType.Informational, "FFmpegRecorder: ffmpeg " + arguments);

            ProcessStartInfo startInfo = new ProcessStartInfo("ffmpeg", arguments);
            startInfo.UseShellExecute = false;
            startInfo.CreateNoWindow = true;
            // ffmpeg ends its recording cleanly on 'q' from its standard input.
            startInfo.RedirectStandardInput = true;

            _sessionIntervalStart = DateTime.Now.ToUniversalTime();
            _process = Process.Start(startInfo);
            _processId = _process.Id;
        }

        /// <summary>
        /// Refused once the recorder is stopping or its ffmpeg process has ended.
        /// </summary>
        public bool AddNewSegmentToOnProgressList(string callId, RecordingCallInfo info)
        {
            lock (this)
            {
                if (_isStopping || _process == null || _process.HasExited || _recordingCallsOnProgressList.ContainsKey(callId))
                {
                    return false;
                }
                _recordingCallsOnProgressList.Add(callId, info);
                return true;
            }
        }

        /// <summary>
        /// Asks ffmpeg to finish the file and waits for it; returns whether the file was completed.
        /// </summary>
        public bool StopScreenCapture()
        {
            _isRunning = false;
            try
            {
                _process.StandardInput.Write('q');
                _process.StandardInput.Flush();
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLine(DebugLevelType.Error, "FFmpegRecorder: could not ask ffmpeg to stop: " + e.Message);
            }

            if (!_process.WaitForExit(20000))
            {
                Logger.Instance.WriteLine(DebugLevelType.Error, "FFmpegRecorder: ffmpeg did not stop, killing process " + _processId);
                _process.Kill();
                _process.WaitForExit();
                return false;
            }
            return _process.ExitCode == 0 && File.Exists(_fileName);
        }
    }
}

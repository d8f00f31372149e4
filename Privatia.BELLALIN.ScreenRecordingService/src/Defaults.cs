using System;

using Privatia.BELLALIN.ConnectorAPI.App;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Valid enum types for the screen recording mode.
    /// </summary>
    public enum RecordingEncoder
    {
        FFmpeg = 0,
        ExpressionEncoder4 = 1,
    }

    /// <summary>
    /// Holds default values.
    /// </summary>
    public static class Defaults
    {
        public static string ProcessAffinity { get; set; }

        public static string ProcessPriority { get; set; }

        /// <summary>
        /// Recording folder.
        /// </summary>
        public static string RecDir = string.Format("{0}\\Privatia\\ScreenRecordingService\\Recordings", Environment.GetEnvironmentVariable("Temp"));
        /// <summary>
        /// The derived folders are fixed when the static fields are first initialised; a later
        /// change to RecDir does not move them.
        /// </summary>
        public static string TempRecDir = string.Format("{0}\\Temp", RecDir);
        /// <summary>
        /// Nested two levels deep: RecDir\Temp\Conversion.
        /// </summary>
        public static string TempConvertDir = string.Format("{0}\\Conversion", TempRecDir);
        public static string FailedRecDir = string.Format("{0}\\Failed", RecDir);
        public static string CanceledRecDir = string.Format("{0}\\Canceled Encodes", RecDir);

        /// <summary>
        /// Frames per second.
        /// </summary>
        public static int FPS = 0;
        /// <summary>
        /// FFmpeg's lowest allowed rate; ParameterMappings translates key 0 to this same value.
        /// </summary>
        public static int FfmpegFPS = Constants.MinFPS;

        /// <summary>
        /// Key frame interval - number of video frames per key frame. Default: 20.
        /// </summary>
        public static int KeyFrameInterval = 20;

        /// <summary>
        /// Each step lowers quality by 10, so 0 gives 100 and 5 gives 50, matching MaxDim and
        /// MinDim.
        /// </summary>
        public static int ImageQualityRatio = 0; // corresponds to profile setting 'ImageQualityRatio', holds integers 0-5 that get mapped to 100-50. 
    }
}

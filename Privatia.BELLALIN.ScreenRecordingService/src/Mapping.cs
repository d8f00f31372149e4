using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    /// <summary>
    /// Hold all of the profile settings that have orthogonal settings in subsystems.
    /// </summary>
    public enum ProfilePropsEnum
    {
        FPS,
        KeyFrameInterval,
        ImageQualityRatio
    }

    public static class Constants
    {
        public const int MaxFPS = 20;
        public const int MinFPS = 1;
        public const int MaxKFI = 30;
        public const int MinKFI = 1;
        public const int MaxImageQualityRatio = 5;
        public const int MaxDim = 100;
        public const int MinDim = 50;
        public const int MaxScreenWidth = 1920;
        public const int MaxScreenHeight = 1080;
    }

    /// <summary>
    /// A bijective map used for easily translating parameters for Expression Encoder v4 interfacing to other recording interfacing. 
    /// </summary>
    /// <example>
    /// Mappings are unordered. I.e.: One is not guaranteed to have inserted "1-20fps" in consecutive or even increasing order.
	/// </example>
    public class ParameterMappings
    {
        // This map converts from expression encoder v4 frames per second to ffmpeg frames per second
        internal readonly Dictionary<int, int> fpsMapping;

        //This map converts expression encoder v4 image quality to ffmpeg image quality
        internal readonly Dictionary<int, int> imageQualityMapping;

        /// <summary>
        /// Keys 0 to 19 give FFmpeg rates 1 to 20, for example 0 gives 1 and 19 gives 20, which
        /// keeps every result within MinFPS and MaxFPS.
        /// </summary>
        internal ParameterMappings()
        {
            fpsMapping = new Dictionary<int, int>();
            for(int i = 0; i < Constants.MaxFPS; i++)
            {
                fpsMapping.Add(i, i+1);
            }

            imageQualityMapping = new Dictionary<int, int>();
            // The bound is inclusive, so there are six entries: 0 gives 100 and 5 gives 50. Any
            // key above MaxImageQualityRatio is absent and a lookup with it throws.
            for (int i = 0; i <= Constants.MaxImageQualityRatio; i++)
            {
                imageQualityMapping.Add(i, 100 - (10 * i));
            }
        }
    }
}

/*
 * Defines one shared date-time format: abbreviated month, day, 24-hour time, milliseconds.
 */
namespace BELLALIN.Types.Common
{
    public class CommonConstants
    {
        public const string LogTimestampFormat = "MMM dd HH:mm:ss.fff";

        public CommonConstants()
        { }
    }
}

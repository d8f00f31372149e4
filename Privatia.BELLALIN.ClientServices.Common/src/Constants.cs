/*
 * Shared constant values: folder and setting names, a culture name, and a maximum call length
 * value.
 */
namespace Privatia.BELLALIN.ClientServices.Common
{
    public static class Constants
    {
        public const string logsCurrentlyUploadFolderName = "CurrentlyUploading";

        public const string LogsDir = "LogsDir";

        public const string CultureInfo = "en-US";

        public const int MaxCallLengthValue = 10800000;
    }
}

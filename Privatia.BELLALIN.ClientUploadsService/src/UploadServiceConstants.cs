using System.IO;
using System.Reflection;

namespace Privatia.BELLALIN.ClientUploadsService
{
    public static class UploadServiceConstants
    {
        public static readonly double UPLOADTIMER_INTERVAL = GetUploadTimerIntervalInMilliseconds();

        private static readonly string UPLOAD_SERVICE_CONF_FILE_NAME = "client_upload_service_configuration.json";
        private static readonly string USER_RECORDINGS_FOLDER_CONF_FILE_NAME = "screenrecording_paths.json";

        public static readonly string CONVERSION_FOLDER = "\\Temp\\Conversion";
        public static readonly int MAX_SCREEN_WIDTH = 1920;
        public static readonly int MAX_SCREEN_HEIGHT = 1080;

        /// <summary>
        /// Retrieves assemlby directory path.
        /// </summary>
        /// <returns>Assembly directory path</returns>
        private static string GetAssemblyDirPath()
        {
            return Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
        }
        /// <summary>
        /// Gets UploadSrevice configuration file path
        /// </summary>
        public static string UploadServiceConfigFilePath
        {
            get { return GetAssemblyDirPath() + @"\" + UPLOAD_SERVICE_CONF_FILE_NAME; }
        }
        /// <summary>
        /// Gets a file path for a file where user recording folders are stored
        /// </summary>
        public static string UserRecordingsFoldersConfigFilePath
        {
            get { return GetAssemblyDirPath() + @"\" + USER_RECORDINGS_FOLDER_CONF_FILE_NAME; }
        }

        private static double GetUploadTimerIntervalInMilliseconds()
        {
            double interval;

            if (System.Configuration.ConfigurationManager.AppSettings["UploadTimerIntervalInMilliseconds"] != null &&
                double.TryParse(System.Configuration.ConfigurationManager.AppSettings["UploadTimerIntervalInMilliseconds"], out interval))
            {
                return interval;
            }

            return 60000 * 3; // three minutes default value
        }
    }
}

using System;
using System.Configuration;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// The update repository URI and the check interval (minutes) kept in the appSettings of the
    /// service's config file, so that the values the server sent last survive a restart.
    /// </summary>
    public static class ClientServicesUpdaterAppConfigSettings
    {
        private const string ServerRemoteUriKey = "ServerRemoteUri";
        private const string CheckUpdatesIntervalKey = "CheckUpdatesInterval";

        public static bool GetCheckUpdatesInterval(ref int interval)
        {
            return Int32.TryParse(ConfigurationManager.AppSettings[CheckUpdatesIntervalKey], out interval) && interval > 0;
        }

        public static double GetIntervalMilliseconds(int minutes)
        {
            return minutes * 60.0 * 1000.0;
        }

        /// <summary>
        /// Stores the interval and returns it in milliseconds.
        /// </summary>
        public static double SetCheckUpdatesInterval(int minutes)
        {
            SetValue(CheckUpdatesIntervalKey, minutes.ToString());
            return GetIntervalMilliseconds(minutes);
        }

        public static string GetServerRemoteUri()
        {
            return ConfigurationManager.AppSettings[ServerRemoteUriKey] ?? "";
        }

        public static void SetServerRemoteUri(string uri)
        {
            SetValue(ServerRemoteUriKey, uri);
        }

        private static void SetValue(string key, string value)
        {
            ExeConfigurationFileMap fileMap = new ExeConfigurationFileMap { ExeConfigFilename = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile };
            Configuration config = ConfigurationManager.OpenMappedExeConfiguration(fileMap, ConfigurationUserLevel.None);
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            config.Save(ConfigurationSaveMode.Modified);
            ConfigurationManager.RefreshSection("appSettings");
        }
    }
}

using System;
using System.Diagnostics;
using System.Threading;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Stops a Windows service through the command line (net stop) before its MSI is installed.
    /// </summary>
    public class WindowsServiceManager
    {
        private FileLog mLog;

        public WindowsServiceManager(FileLog log)
        {
            mLog = log;
        }

        /// <summary>
        /// Runs "net stop" (which returns once the service has stopped) up to maxAttempts times,
        /// waiting checkInterval milliseconds after a failed attempt.
        /// </summary>
        public void StopServiceWithCmdSync(string serviceName, int checkInterval, int maxAttempts)
        {
            for (int attempt = 1; attempt <= maxAttempts; attempt++)
            {
                try
                {
                    mLog.WriteLine(DebugLevelType.Verbose, "WindowsServiceManager.StopServiceWithCmdSync(): net stop " + serviceName + ", attempt " + attempt);
                    using (Process process = Process.Start(new ProcessStartInfo("net.exe", "stop \"" + serviceName + "\"") { UseShellExecute = false, CreateNoWindow = true }))
                    {
                        process.WaitForExit();
                        if (process.ExitCode == 0)
                        {
                            mLog.WriteLine(DebugLevelType.Verbose, "WindowsServiceManager.StopServiceWithCmdSync(): " + serviceName + " stopped");
                            return;
                        }
                        mLog.WriteLine(DebugLevelType.Warning, "WindowsServiceManager.StopServiceWithCmdSync(): net stop " + serviceName + " exit code " + process.ExitCode);
                    }
                }
                catch (Exception ex)
                {
                    mLog.WriteLine(DebugLevelType.Warning, "WindowsServiceManager.StopServiceWithCmdSync(): " + serviceName + " could not be stopped: " + ex.Message);
                    return;
                }
                Thread.Sleep(checkInterval);
            }
        }
    }
}

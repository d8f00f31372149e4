using System;
using System.Diagnostics;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;

namespace Privatia.BELLALIN.ClientInstallationService
{
    /// <summary>
    /// Ends a running client program (taskkill) before its MSI is installed.
    /// </summary>
    public class ProcessManager
    {
        private FileLog mLog;

        public ProcessManager(FileLog log)
        {
            mLog = log;
        }

        public void KillProcessIfOpenWithTaskkill(string processName)
        {
            if (Process.GetProcessesByName(processName).Length == 0)
            {
                mLog.WriteLine(DebugLevelType.Verbose, "ProcessManager.KillProcessIfOpenWithTaskkill(): " + processName + " is not running");
                return;
            }
            try
            {
                mLog.WriteLine(DebugLevelType.Verbose, "ProcessManager.KillProcessIfOpenWithTaskkill(): taskkill " + processName);
                using (Process process = Process.Start(new ProcessStartInfo("taskkill.exe", "/F /IM \"" + processName + ".exe\"") { UseShellExecute = false, CreateNoWindow = true }))
                {
                    process.WaitForExit();
                    mLog.WriteLine(DebugLevelType.Verbose, "ProcessManager.KillProcessIfOpenWithTaskkill(): taskkill exit code " + process.ExitCode);
                }
            }
            catch (Exception ex)
            {
                mLog.WriteLine(DebugLevelType.Warning, "ProcessManager.KillProcessIfOpenWithTaskkill(): " + processName + " could not be ended: " + ex.Message);
            }
        }
    }
}

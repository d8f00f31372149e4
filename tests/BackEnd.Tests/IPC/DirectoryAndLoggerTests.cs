using System;
using System.Collections.Concurrent;
using System.Linq;
using BELLALIN.Interfaces.Logging;
using BELLALIN.IPC;
using BELLALIN.Types;
using Xunit;

namespace BackEnd.Tests.IPC
{
    internal class RecordingLogger : ILogger
    {
        public readonly ConcurrentQueue<string> Lines = new ConcurrentQueue<string>();
        public DebugLevelType LogLevel { get; set; }
        // Only this test's own records are formatted: the IPC code of other tests logs here too.
        public void Log(DebugLevelType level, string format, params object[] args) =>
            Lines.Enqueue((int)level + " " + (format.StartsWith("probe") ? string.Format(format, args) : format));
        public void ForcedLog(DebugLevelType level, string format, params object[] args) => Log(level, format, args);
        public void LogEvent(int eventId, params object[] args) { }
        public void LogException(DebugLevelType level, string contextTag, Exception ex) => Lines.Enqueue(contextTag + " " + ex.Message);
    }

    public class DirectoryAndLoggerTests
    {
        [Fact]
        public void ServicesDirectory_StoresResolvesAndDumpsLocations()
        {
            var directory = new ServicesDirectory();
            directory.storeServiceLocation(new IPCAddress(ApplicationTypes.CIS, 1), "hostA", 1001, true);
            directory.storeServiceLocation(new IPCAddress(ApplicationTypes.CIS, 2), "hostB", 1002, false);
            directory.storeServiceLocation(new IPCAddress(ApplicationTypes.IPC_APP_DEF, 1), "hostC", 1003, false);
            directory.storeServiceLocation(new IPCAddress(ApplicationTypes.IPC_APP_DEF, 2), "hostD", 1004, true);

            Assert.Equal(4, directory.Count);
            Assert.Equal("hostB", directory.getNonResolvedAddress(new IPCAddress(ApplicationTypes.CIS, 2, 17)).Hostname);
            Assert.Null(directory.getNonResolvedAddress(new IPCAddress(ApplicationTypes.CIS, 3)));
            Assert.False(directory.Contains(ApplicationTypes.TP));

            // Plain types rotate over their instances; IPC_APP_DEF prefers the active one.
            var cis = Enumerable.Range(0, 3).Select(_ => directory.getSpecificAddressForDefaultAddress(ApplicationTypes.CIS).InstanceId);
            Assert.Equal(new long[] { 1, 2, 1 }, cis);
            Assert.Equal(2, directory.getSpecificAddressForDefaultAddress(ApplicationTypes.IPC_APP_DEF).InstanceId);
            Assert.Equal(2, directory.getSpecificAddressForDefaultAddress(ApplicationTypes.IPC_APP_DEF).InstanceId);

            Assert.Contains("CIS,2 - hostB:1002 - IsActive: False", directory.DumpDirectory());
        }

        [Fact]
        public void ServicesDirectory_DumpsWhileAnotherThreadStoresLocations()
        {
            var directory = new ServicesDirectory();
            var storing = System.Threading.Tasks.Task.Run(() =>
            {
                for (int i = 0; i < 2000; i++)
                {
                    directory.storeServiceLocation(new IPCAddress(ApplicationTypes.CIS, i), "host", 1000, true);
                    if (i % 40 == 0)
                        System.Threading.Thread.Sleep(1);
                }
            });
            while (!storing.IsCompleted)
                directory.DumpDirectory();
            Assert.True(storing.Wait(IpcTestHelpers.Wait));
        }

        [Fact]
        public void IpcLogger_WritesThroughItsILogger_AboveTheLevelOnlyErrors()
        {
            var logger = new RecordingLogger();
            DebugLevelType level = IpcLogger.IpcLogLevel;
            IpcLogger.Logger = logger;
            IpcLogger.IpcLogLevel = DebugLevelType.INFO;
            try
            {
                IpcLogger.Log(DebugLevelType.INFO, "probe {0}", "kept");
                IpcLogger.Log(DebugLevelType.DEBUG, "probe {0}", "dropped");
                IpcLogger.LogError("probe {0}", "error");
                IpcLogger.WriteException("probe context", new InvalidOperationException("boom"));
            }
            finally
            {
                IpcLogger.Logger = null;
                IpcLogger.IpcLogLevel = level;
            }
            var lines = logger.Lines.Where(l => l.Contains("probe")).ToList();
            Assert.Equal(new[] { "7 probe kept", "0 probe error", "probe context boom" }, lines);
        }
    }
}

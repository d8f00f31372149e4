using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BELLALIN.Frameworks.Logging;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Interfaces.Plugins;
using BELLALIN.Types;
using Xunit;

namespace BackEnd.Tests.Logging
{
    /// <summary>Collects what Trace receives, for the facilities that write there.</summary>
    internal sealed class TraceCapture : TraceListener
    {
        private readonly StringBuilder text_ = new StringBuilder();
        public TraceCapture() { Trace.Listeners.Add(this); }
        public string Text { get { lock (text_) return text_.ToString(); } }
        public override void Write(string message) { lock (text_) text_.Append(message); }
        public override void WriteLine(string message) { lock (text_) text_.AppendLine(message); }
        protected override void Dispose(bool disposing) { Trace.Listeners.Remove(this); base.Dispose(disposing); }
    }

    [Collection("Logger.Instance")]
    public class LoggingTests
    {
        private static string NewDir() => Path.Combine(Path.GetTempPath(), "backend-tests", Guid.NewGuid().ToString("N"));

        [Fact]
        public void Logger_FansOutToEveryFacility_FilteredByLevel_AndShapesTheLine()
        {
            var first = new List<string>();
            var second = new List<string>();
            var a = new CustomLog(m => first.Add(m), 42);
            var b = new CustomLog(m => second.Add(m), 42);
            Logger.Instance.AddFacility(a);
            Logger.Instance.AddFacility(b);
            try
            {
                Logger.Instance.DebugLevel = DebugLevelType.Warning;
                Logger.Instance.Prefix = "P: ";
                Logger.Instance.PrintProcessId = true;
                Logger.Instance.PrintThreadId = true;
                a.TimeFormatString = "yyyy";

                Logger.Instance.WriteLine(DebugLevelType.Error, "kept {0}", 1);
                Logger.Instance.WriteLine(DebugLevelType.Info, "filtered");
                Logger.Instance.WriteLine(DebugLevelType.ALWAYS, "dropped");

                int thread = Thread.CurrentThread.ManagedThreadId;
                Assert.Equal(new[] { DateTime.UtcNow.Year + " P: [42] [" + thread + "] kept 1" }, first);
                Assert.Equal(new[] { "P: [42] [" + thread + "] kept 1" }, second);

                Logger.Instance.PrintDebugLevel = true;
                Logger.Instance.WriteLine(DebugLevelType.Notice, "x");
                Logger.Instance.WriteLine("y");
                Assert.Equal("P: [42] [" + thread + "] [Always] y", second.Last());
                Logger.Instance.WriteLine(DebugLevelType.Error, "e");
                Logger.Instance.WriteLine(DebugLevelType.Critical, "c");
                Assert.Equal(new[] { "[Error] e", "[Critical] c" }, second.Skip(second.Count - 2).Select(l => l.Substring(l.LastIndexOf(" [") + 1)));
                Assert.DoesNotContain(second, l => l.EndsWith("x"));
            }
            finally
            {
                Logger.Instance.LoggingFacility.Remove(a);
                Logger.Instance.LoggingFacility.Remove(b);
            }
        }

        [Theory]
        [InlineData("warning", DebugLevelType.Warning)]
        [InlineData("7", DebugLevelType.Info)]
        [InlineData("no such level", DebugLevelType.Debug)]
        public void DebugLevelAsString_ParsesNamesAndNumbers_FallsBackToDebug(string text, DebugLevelType expected)
        {
            var log = new CustomLog(null) { DebugLevelAsString = text };
            Assert.Equal(expected, log.DebugLevel);
        }

        [Fact]
        public void FileLog_WritesANewTimestampedFilePerStart_AndPrunesOldOnes()
        {
            string dir = NewDir();
            var names = new List<string>();
            for (int i = 0; i < 3; i++)
            {
                var log = new FileLog(dir + "\\app.log", 1) { DebugLevel = DebugLevelType.Info };
                log.WriteLine(DebugLevelType.Info, "start " + i);
                log.WriteLine(DebugLevelType.Debug, "too verbose");
                log.Dispose();
                names.Add(Path.GetFileName(log.Filename.Replace('\\', '/')));
                Thread.Sleep(20);
            }

            var files = Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(f => f).ToArray();
            Assert.Equal(names.Skip(1), files);
            Assert.Matches(@"^app_\d{8}_\d{6}_\d{3}\.log$", files[1]);
            Assert.Equal("start 2" + Environment.NewLine, File.ReadAllText(Path.Combine(dir, files[1])));
        }

        [Fact]
        public void HistoryLog_KeepsLinesInMemory_AndDumpsThemWhenATriggerLevelLineComes()
        {
            string dir = NewDir();
            var history = new HistoryLog(DebugLevelType.Error, dir + "\\history.log", 100, 1) { DebugLevel = DebugLevelType.Debug };
            history.AddStaticMessage("header");
            history.WriteLine(DebugLevelType.Info, "before");
            Assert.False(Directory.EnumerateFiles(dir).Any());

            history.WriteLine(DebugLevelType.Error, "boom");
            history.WriteLine(DebugLevelType.Error, "second trigger past the limit");

            var dump = Directory.GetFiles(dir).Single();
            var lines = File.ReadAllLines(dump);
            Assert.Contains("header", lines);
            Assert.Contains(lines, l => l.EndsWith("before"));
            Assert.Contains(lines, l => l.EndsWith("boom"));
        }

        [Fact]
        public void FileLog_AndHistoryLog_TakeABareFileName_InTheCurrentDirectory()
        {
            string name = "bare-" + Guid.NewGuid().ToString("N");
            try
            {
                var log = new FileLog(name + ".log", 1);
                log.WriteLine("kept here");
                log.Dispose();
                new HistoryLog(DebugLevelType.Error, name + ".dump", 10, 1).WriteLine(DebugLevelType.Error, "dumped here");

                var files = Directory.GetFiles(Environment.CurrentDirectory, name + "_*");
                Assert.Equal(2, files.Length);
                Assert.Contains(files, f => f.EndsWith(".log") && File.ReadAllText(f).Contains("kept here"));
                Assert.Contains(files, f => f.EndsWith(".dump") && File.ReadAllText(f).Contains("dumped here"));
            }
            finally
            {
                foreach (var f in Directory.GetFiles(Environment.CurrentDirectory, name + "_*")) File.Delete(f);
            }
        }

        [Fact]
        public void FileLog_LogsOnOneFile_WriteWholeLinesFromTheirThreads()
        {
            string path = Path.Combine(NewDir(), "shared.log");
            var logs = Enumerable.Range(0, 4).Select(_ => new FileLog(path)).ToArray();
            var errors = new List<Exception>();
            var start = new Barrier(logs.Length);
            var threads = logs.Select((log, n) => new Thread(() =>
            {
                try
                {
                    start.SignalAndWait();
                    for (int i = 0; i < 5000; i++) log.WriteLine(n + " " + new string('x', 300));
                }
                catch (Exception e) { lock (errors) errors.Add(e); }
            })).ToArray();
            foreach (var t in threads) t.Start();
            foreach (var t in threads) t.Join();
            foreach (var log in logs) log.Dispose();

            Assert.Empty(errors);
            var lines = File.ReadAllLines(path);
            Assert.Equal(20000, lines.Length);
            Assert.All(lines, l => Assert.Matches(@"^[0-3] x{300}$", l));
        }

        [Fact]
        public void Syslog_SendsLinesOverUdp_ToItsHostAndPort_AndReachesATargetThatListensLater()
        {
            using (var listener = new UdpClient(new IPEndPoint(IPAddress.Loopback, 50101)))
            using (var second = new UdpClient(new IPEndPoint(IPAddress.Loopback, 50102)))
            {
                listener.Client.ReceiveTimeout = second.Client.ReceiveTimeout = 5000;
                var syslog = new Syslog("127.0.0.1", 50101, 128) { DebugLevel = DebugLevelType.Debug };
                Assert.Equal("127.0.0.1", syslog.Host);
                Assert.Equal(50101, syslog.Port);

                syslog.WriteLine(DebugLevelType.Error, "hello");
                var from = new IPEndPoint(IPAddress.Any, 0);
                Assert.Matches(@"^<131>\d{4}-\d\d-\d\dT[\d:.]+Z hello$", Encoding.UTF8.GetString(listener.Receive(ref from)));

                syslog.Port = 50102;
                syslog.WriteLine(DebugLevelType.Info, "moved");
                Assert.EndsWith("moved", Encoding.UTF8.GetString(second.Receive(ref from)));
            }

            // Nothing listens on 50104: lines refused while two threads write for a second fail
            // none of them.
            var refused = new Syslog("127.0.0.1", 50104) { DebugLevel = DebugLevelType.Debug };
            var errors = new List<Exception>();
            var until = DateTime.UtcNow.AddSeconds(1);
            var writers = Enumerable.Range(0, 2).Select(_ => new Thread(() =>
            {
                try { while (DateTime.UtcNow < until) refused.WriteLine(DebugLevelType.Error, "a\nb\nc"); }
                catch (Exception e) { lock (errors) errors.Add(e); }
            })).ToArray();
            foreach (var t in writers) t.Start();
            foreach (var t in writers) t.Join();
            Assert.Empty(errors);

            // Nothing listens on 50103: the refused sends must not end the process, and a listener
            // opened later hears the next line.
            var lost = new Syslog("127.0.0.1", 50103) { DebugLevel = DebugLevelType.Debug };
            for (int i = 0; i < 2; i++)
            {
                lost.WriteLine(DebugLevelType.Error, "nobody hears this");
                Thread.Sleep(500);
            }
            using (var late = new UdpClient(new IPEndPoint(IPAddress.Loopback, 50103)))
            {
                late.Client.ReceiveTimeout = 5000;
                lost.WriteLine(DebugLevelType.Error, "heard");
                var from = new IPEndPoint(IPAddress.Any, 0);
                Assert.EndsWith("heard", Encoding.UTF8.GetString(late.Receive(ref from)));
            }
        }

        [Fact]
        public void DebugLog_AndConsole_DeliverLines()
        {
            using (var trace = new TraceCapture())
            {
                new DebugLog { DebugLevel = DebugLevelType.Info, Prefix = "dbg " }.WriteLine(DebugLevelType.Info, "to trace");
                Assert.Contains("dbg to trace", trace.Text);
            }

            var saved = System.Console.Out;
            var output = new StringWriter();
            System.Console.SetOut(output);
            try
            {
                new BELLALIN.Frameworks.Logging.Console { DebugLevel = DebugLevelType.Warning }.WriteLine(DebugLevelType.Error, "to console");
            }
            finally
            {
                System.Console.SetOut(saved);
            }
            Assert.Contains("to console", output.ToString());
        }

        [Fact]
        public void NTEventLog_WritesThroughTheFrameworksEventLog()
        {
            string dir = NewDir();
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);
            try
            {
                var log = new NTEventLog("Application", "BackEndTests") { DebugLevel = DebugLevelType.Info };
                log.WriteLine(DebugLevelType.Warning, "event text");
                log.DebugLevel = DebugLevelType.All;
                log.WriteLine(DebugLevelType.Verbose, "verbose text");
                var entries = Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(File.ReadAllText).ToArray();
                Assert.Contains(entries, e => e.Contains("event text"));
                Assert.Contains(entries, e => e.Contains("verbose text"));

                // No catalogue loaded yet: a numbered write does nothing, and logs no fault.
                using (var trace = new TraceCapture())
                {
                    log.Write(1000, "arg");
                    Assert.DoesNotContain("Exception", trace.Text);
                }
            }
            finally
            {
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }

        [Fact]
        public void PluggableLoggerFactory_HandsOutModularLoggers_FilteredByTheirOwnLevel()
        {
            // The plug-in loader creates the factory through its private constructor.
            var plugin = (IPluggable<ILoggerFactory<ILogger>>)Activator.CreateInstance(typeof(PluggableLoggerFactory), true);

            dynamic dp = new DynamicParams();
            dp.logPrefix = "mod";
            dp.logOptions = (int)LoggerType.Trace;
            dp.v = 8;
            dp.traceLogLevel = 8;
            dp.consoleLogLevel = 0;
            Assert.True(plugin.UpdatePluginParams(dp));
            Assert.Equal(DebugLevelType.Debug, (DebugLevelType)plugin.PluginParams.v);

            using (var trace = new TraceCapture())
            {
                var logger = plugin.GetObject().CreateLoggerInstance("calls", DebugLevelType.Warning);
                logger.Log(DebugLevelType.Error, "kept {0}", 7);
                logger.Log(DebugLevelType.Info, "filtered");
                logger.LogException(DebugLevelType.Error, "ctx", new InvalidOperationException("bad state"));

                Assert.Contains("created with LogLevel: Warning", trace.Text);
                Assert.Contains("kept 7", trace.Text);
                Assert.Contains("mod: ", trace.Text);
                Assert.DoesNotContain("filtered", trace.Text);
                Assert.Contains("bad state", trace.Text);
            }
        }

        [Fact]
        public void ContextLogger_ForcedLog_PassesWhateverTheLevel()
        {
            var inner = new BackEnd.Tests.IPC.RecordingLogger { LogLevel = DebugLevelType.Error };
            var type = typeof(FileLog).Assembly.GetType("BELLALIN.Frameworks.Logging.ContextLogger");
            var suffix = Enum.Parse(type.GetNestedType("ContextPosition", BindingFlags.Public), "Suffix");
            var logger = (ILogger)Activator.CreateInstance(type, inner, "ctx", suffix);

            logger.Log(DebugLevelType.Debug, "filtered");
            logger.ForcedLog(DebugLevelType.Debug, "forced");
            Assert.Equal(new[] { "8 forced (ctx)" }, inner.Lines);
        }

        [Fact]
        public void LogLevelsConfigHelper_ReadsLevelsFromAppSettings_AndTellsWhatChanged()
        {
            var component = (LoggingType)1;
            var other = (LoggingType)2;
            var current = new LogLevels();
            current.SetLogLevel(component, DebugLevelType.Error);
            current.SetLogLevel(other, DebugLevelType.Info);
            var names = new Dictionary<LoggingType, string> { { component, "CallsLogLevel" }, { other, "OtherLogLevel" } };
            var settings = new NameValueCollection { { "CallsLogLevel", "8" }, { "OtherLogLevel", "not a number" } };

            LogLevels updated;
            Assert.True(new LogLevelsConfigHelper().GetUpdatedLogLevels(names, settings, current, out updated));
            Assert.Equal(DebugLevelType.Debug, updated.GetLogLevel(component));
            Assert.Equal(DebugLevelType.Info, updated.GetLogLevel(other));
            Assert.False(new LogLevelsConfigHelper().GetUpdatedLogLevels(names, settings, updated, out updated));

            DebugLevelType level;
            Assert.False(updated.TryGetLogLevel((LoggingType)3, out level));
            Assert.Equal(DebugLevelType.NoLog, updated.GetLogLevel((LoggingType)3));
        }

        [Fact]
        public void WriteException_DumpsTheException_VerboseOrWithStackTrace()
        {
            Exception ex;
            try { throw new InvalidOperationException("outer", new ArgumentException("inner")); }
            catch (Exception caught) { ex = caught; }

            var formatted = ExceptionFormatter.Format("title", ex);
            Assert.Contains(formatted, l => l.Contains("outer"));
            Assert.Contains(formatted, l => l.Contains("inner"));

            var lines = new List<string>();
            var log = new CustomLog(lines.Add) { DebugLevel = DebugLevelType.Error, PrintVerboseException = false };
            log.WriteException(DebugLevelType.Error, "title", ex);
            Assert.Contains("title ### InvalidOperationException ### Message: outer", lines);
            Assert.Contains("title ### ArgumentException ### Message: inner", lines);
            Assert.Contains(lines, l => l.StartsWith("\t\t") && l.Contains("WriteException_DumpsTheException"));

            lines.Clear();
            log.PrintVerboseException = true;
            log.WriteException(DebugLevelType.Error, "title", ex);
            Assert.Equal(formatted, lines);
        }
    }
}

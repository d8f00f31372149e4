using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

namespace BackEnd.Tests.Services
{
    public sealed class ReportingFixture : IDisposable
    {
        public readonly ReportingProcess Reporting = new ReportingProcess(50410).StartConsole();
        public void Dispose() { Reporting.Dispose(); }
    }

    /// <summary>007's WCF REST jobs, called over HTTP on a running /console copy of the program.</summary>
    public class ReportingServiceTests : IClassFixture<ReportingFixture>
    {
        private readonly ReportingProcess reporting;
        private string Dir { get { return reporting.Dir; } }

        public ReportingServiceTests(ReportingFixture fixture) { reporting = fixture.Reporting; }

        private string Init(string filePath, string application)
        {
            string path = filePath == null ? "" : "FilePath=" + Uri.EscapeDataString(filePath) + "&";
            return reporting.Get("InitLogFile/?" + path + "BackupToRetain=3&ApplicationName=" + application).Trim('"');
        }

        private string Call(string operation, string application, string id, string more = "")
        {
            return reporting.Get(operation + "/?applicationName=" + application + "&logId=" + id + more);
        }

        private static string Read(string file)
        {
            using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) return reader.ReadToEnd();
        }

        [Theory]
        [InlineData("%LOGFILEPATH%", "BELLALIN/Logs")]
        [InlineData("NoBackslash.txt", "BELLALIN/Logs")]
        [InlineData(null, "BELLALIN/Logs")]
        [InlineData("\\own\\App.txt", "own")]
        public void InitLogFile_CreatesTheLog_WriteLineAppends(string filePath, string folder)
        {
            string id = Init(filePath != null && filePath.StartsWith("\\") ? Dir + filePath : filePath, "InitApp");
            string message = Guid.NewGuid().ToString();

            Assert.Equal("true", reporting.Get("WriteLine/?message=" + message + "&applicationName=InitApp&logId=" + id));
            Assert.Equal("false", reporting.Get("WriteLine/?message=x&applicationName=OtherApp&logId=" + id));
            Assert.Equal("false", reporting.Get("WriteLine/?message=x&applicationName=InitApp&logId=x" + id));
            string expectedName = folder == "own" ? "App_" : "ClientLog_";
            Assert.Contains(Directory.GetFiles(Path.Combine(Dir, folder)), f => Path.GetFileName(f).StartsWith(expectedName) && Read(f).Contains(message));
        }

        [Theory]
        [InlineData("closed_%Timestamp%.txt", @"^c0/closed_\d{8}_\d{6}_\d{3}\.txt$")]
        [InlineData("%ProgramData%\\moved\\", @"^moved/log_\d{8}_\d{6}_\d{3}\.txt$")]
        [InlineData("", @"^c2/log_\d{8}_\d{6}_\d{3}\.txt$")]
        public void CloseLogFile_ClosesAndRenamesOrMoves(string newFilename, string expected)
        {
            string folder = "c" + (newFilename == "" ? 2 : newFilename.StartsWith("%") ? 1 : 0);
            string id = Init(Dir + "\\" + folder + "\\log.txt", "CloseApp");
            string original = Directory.GetFiles(Path.Combine(Dir, folder)).Single();

            Assert.Equal("true", Call("CloseLogFile", "CloseApp", id, "&newFilename=" + Uri.EscapeDataString(newFilename)));

            Assert.Equal("false", Call("WriteLine", "CloseApp", id, "&message=late"));
            Assert.Equal(newFilename == "", File.Exists(original));
            string result = Directory.GetFiles(Dir, "*", SearchOption.AllDirectories).Select(f => f.Substring(Dir.Length + 1).Replace('\\', '/'))
                .Single(f => Regex.IsMatch(f, expected));
            Assert.Equal(newFilename != "", Read(Path.Combine(Dir, result)).Contains("Successfully renamed"));
        }

        [Fact]
        public void ReportProblem_UploadsTheZippedLogs_OrRenamesTheZipCrj()
        {
            string id = Init("%ProgramData%\\report\\log.txt", "ReportApp");
            File.WriteAllText(Path.Combine(Dir, "report", "other.log"), "other");
            File.WriteAllText(Path.Combine(Dir, "report", "skip.dat"), "skip");
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:50411/reports/");
            listener.Start();
            try
            {
                Task<HttpListenerContext> upload = listener.GetContextAsync();
                string virtualDir = Uri.EscapeDataString("http://127.0.0.1:50411/reports");
                Assert.Equal("true", Call("SetReportingVirtualDir", "ReportApp", id, "&virtualDirURL=" + virtualDir + "&agentName=agent7"));
                Assert.Equal("true", Call("ReportProblem", "ReportApp", id));

                Assert.True(upload.Wait(20000));
                HttpListenerContext context = upload.Result;
                Assert.Equal("PUT", context.Request.HttpMethod);
                Assert.Matches(@"^/reports/agent7-ReportAppLog-\d{4}(-\d\d){5}\.zip$", context.Request.Url.AbsolutePath);
                var body = new MemoryStream();
                context.Request.InputStream.CopyTo(body);
                context.Response.Close();
                using (var zip = new ZipArchive(body))
                {
                    Assert.Equal(new[] { "log_", "other.log" }, zip.Entries.Select(e => e.Name.StartsWith("log_") ? "log_" : e.Name).OrderBy(n => n));
                }
            }
            finally
            {
                listener.Close();
            }

            Assert.Equal("true", Call("SetReportingVirtualDir", "ReportApp", id, "&virtualDirURL=" + Uri.EscapeDataString("ftp://127.0.0.1/reports") + "&agentName=agent7"));
            Assert.Equal("true", Call("ReportProblem", "ReportApp", id));
            Assert.Single(Directory.GetFiles(Path.Combine(Dir, "report"), "*.zip.crj"));
            Assert.Equal("false", Call("ReportProblem", "OtherApp", id));
        }
    }
}

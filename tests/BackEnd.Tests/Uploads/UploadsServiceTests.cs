using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BackEnd.Tests.Connector;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Xunit;

namespace BackEnd.Tests.Uploads
{
    /// <summary>009's jobs on a running /console copy of the program: connector messages, uploads through stubs/BITS.</summary>
    public class UploadsServiceTests
    {
        /// <summary>Receives the given number of uploads on an HTTP listener and answers them with 200.</summary>
        private static Dictionary<string, string> ReceiveUploads(string prefix, int count, Action whileListening)
        {
            var uploads = new Dictionary<string, string>();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            try
            {
                whileListening();
                while (uploads.Count < count)
                {
                    Task<HttpListenerContext> upload = listener.GetContextAsync();
                    Assert.True(upload.Wait(20000), "no upload");
                    HttpListenerContext context = upload.Result;
                    Assert.Equal("PUT", context.Request.HttpMethod);
                    using (var reader = new StreamReader(context.Request.InputStream)) uploads[context.Request.Url.AbsolutePath] = reader.ReadToEnd();
                    context.Response.Close();
                }
            }
            finally
            {
                listener.Close();
            }
            return uploads;
        }

        [Fact]
        public void ConnectorMessages_RegisterFolderAndVirtualDir_FinishedRecordingIsUploadedAndLeavesUploading_FailedIsRetried_StatusAnswered()
        {
            const string url = "http://localhost:50500";
            using (ConnectorTestServer.Start(url))
            using (var service = new UploadsProcess(url).StartConsole())
            {
                string recordings = Path.Combine(service.Dir, "Recordings");
                Directory.CreateDirectory(Path.Combine(recordings, "Temp"));
                File.WriteAllText(Path.Combine(recordings, "call1.mp4"), "video");
                File.WriteAllText(Path.Combine(recordings, "Temp", "call2.mp4"), "recording");
                var statuses = new BlockingCollection<StringData>();
                var subscriber = new TouchPointEventSubscriber();
                var publisher = new TouchPointCommandPublisher();
                subscriber.Open(url);
                publisher.Open(url);
                subscriber.Subscribe<StringData>("UpdateUploadStatus", "", statuses.Add);

                string paths = Path.Combine(service.Dir, "screenrecording_paths.json");
                Assert.True(ProgramProcess.WaitFor(() =>
                {
                    publisher.Publish("AddScreenRecordingTempDir", "", new StringData { Value = recordings });
                    return File.Exists(paths);
                }));
                Assert.Equal(recordings, (string)JArray.Parse(File.ReadAllText(paths)).Single()["Path"]);
                // Without a virtual directory nothing is queued.
                Thread.Sleep(1000);
                Assert.True(File.Exists(Path.Combine(recordings, "call1.mp4")));

                string uploading = Path.Combine(recordings, "CurrentlyUploading", "call1.mp4");
                var uploads = ReceiveUploads("http://127.0.0.1:50501/recordings/", 1, () =>
                {
                    // The listener answers 404 outside its prefix: the upload fails and is queued again.
                    publisher.Publish("SetUploadServiceParameters", "", new ClientUploadData { ScreenRecordingVirtualDir = "http://127.0.0.1:50501/refused" });
                    Assert.Equal("1 screen recordings queued for upload, 0 failed", statuses.Next().Value);
                    Assert.Equal("1 screen recordings queued for upload, 0 failed", statuses.Next().Value);
                    Assert.True(File.Exists(uploading) || File.Exists(uploading + ".crj"));
                    publisher.Publish("SetUploadServiceParameters", "",
                        new ClientUploadData { ScreenRecordingVirtualDir = "http://127.0.0.1:50501/recordings", UploadServiceProcessPriority = "BelowNormal", UploadServiceProcessAffinity = "" });
                });

                Assert.Equal("video", uploads["/recordings/call1.mp4"]);
                Assert.True(ProgramProcess.WaitFor(() => !File.Exists(uploading) && !File.Exists(uploading + ".crj"), 5000), "the uploaded file stayed");
                Assert.True(File.Exists(Path.Combine(recordings, "Temp", "call2.mp4")));
                while (statuses.TryTake(out _, 1000)) { }
                publisher.Publish("GetUploadStatus", "", new StringData());
                Assert.Equal("1 screen recordings queued for upload, 0 failed", statuses.Next().Value);
                JObject config = JObject.Parse(File.ReadAllText(Path.Combine(service.Dir, "client_upload_service_configuration.json")));
                Assert.Equal("http://127.0.0.1:50501/recordings", (string)config["ScreenrecordingVirtualDir"]);
                Assert.Equal("BelowNormal", (string)config["UploadServiceProcessPriority"]);

                service.Process.StandardInput.WriteLine();
                Assert.True(service.Process.WaitForExit(10000));
                Assert.Contains("BELLALIN Data Uploader stopped.", service.Process.StandardOutput.ReadToEnd());
                publisher.Close();
                subscriber.Close();
            }
        }

        [Fact]
        public void Start_RestoresSavedVirtualDirAndFolders_UploadsAndRetriesCrj()
        {
            using (var service = new UploadsProcess("http://localhost:50503"))
            {
                string recordings = Path.Combine(service.Dir, "Recordings");
                Directory.CreateDirectory(Path.Combine(recordings, "CurrentlyUploading"));
                File.WriteAllText(Path.Combine(recordings, "new.mp4"), "new");
                File.WriteAllText(Path.Combine(recordings, "CurrentlyUploading", "old.mp4.crj"), "old");
                File.WriteAllText(Path.Combine(service.Dir, "client_upload_service_configuration.json"),
                    "{\"ScreenrecordingVirtualDir\":\"http://127.0.0.1:50502/saved\",\"UploadServiceProcessPriority\":\"Normal\",\"UploadServiceProcessAffinity\":0}");
                File.WriteAllText(Path.Combine(service.Dir, "screenrecording_paths.json"), new JArray(new JObject(new JProperty("Path", recordings))).ToString());

                var uploads = ReceiveUploads("http://127.0.0.1:50502/saved/", 2, () => service.StartConsole());

                Assert.Equal("new", uploads["/saved/new.mp4"]);
                Assert.Equal("old", uploads["/saved/old.mp4"]);
            }
        }
    }
}

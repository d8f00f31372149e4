// Replacement for the Windows BITS service (Background Intelligent Transfer Service) and its COM
// interop (namespace BackgroundCopyManager), which do not exist off Windows. Only the members the
// project calls: an upload job takes one file and, once resumed, sends it in the background to the
// job's remote URL with an HTTP PUT, retrying until the no-progress timeout runs out.
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BackgroundCopyManager
{
    public enum BG_JOB_TYPE
    {
        BG_JOB_TYPE_DOWNLOAD = 0,
        BG_JOB_TYPE_UPLOAD = 1,
        BG_JOB_TYPE_UPLOAD_REPLY = 2
    }

    public struct GUID
    {
        public uint Data1;
        public ushort Data2;
        public ushort Data3;
        public byte[] Data4;
    }

    public interface IBackgroundCopyJob
    {
        void AddFile(string RemoteUrl, string LocalName);
        void SetNoProgressTimeout(uint Seconds);
        void Resume();
    }

    public interface IBackgroundCopyManager
    {
        void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob);
    }

    public class BackgroundCopyManagerClass : IBackgroundCopyManager
    {
        public void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob)
        {
            if (Type != BG_JOB_TYPE.BG_JOB_TYPE_UPLOAD)
            {
                throw new NotSupportedException("Only upload jobs are supported");
            }
            byte[] id = Guid.NewGuid().ToByteArray();
            pJobId = new GUID
            {
                Data1 = BitConverter.ToUInt32(id, 0),
                Data2 = BitConverter.ToUInt16(id, 4),
                Data3 = BitConverter.ToUInt16(id, 6),
                Data4 = new byte[8]
            };
            Array.Copy(id, 8, pJobId.Data4, 0, 8);
            ppJob = new UploadJob(DisplayName);
        }
    }

    internal class UploadJob : IBackgroundCopyJob
    {
        private readonly string mDisplayName;
        private Uri mRemoteUrl;
        private string mLocalName;
        private TimeSpan mNoProgressTimeout = TimeSpan.FromDays(14);
        private int mResumed;

        public UploadJob(string displayName)
        {
            mDisplayName = displayName;
        }

        public void AddFile(string RemoteUrl, string LocalName)
        {
            // An upload job holds exactly one file, sent over http or https.
            if (mRemoteUrl != null)
            {
                throw new InvalidOperationException("An upload job holds one file only");
            }
            Uri remote;
            if (!Uri.TryCreate(RemoteUrl, UriKind.Absolute, out remote) || (remote.Scheme != Uri.UriSchemeHttp && remote.Scheme != Uri.UriSchemeHttps))
            {
                throw new ArgumentException("Remote URL must be an http or https URL: " + RemoteUrl, "RemoteUrl");
            }
            if (!File.Exists(LocalName))
            {
                throw new FileNotFoundException("Local file not found", LocalName);
            }
            mRemoteUrl = remote;
            mLocalName = LocalName;
        }

        public void SetNoProgressTimeout(uint Seconds)
        {
            mNoProgressTimeout = TimeSpan.FromSeconds(Seconds);
        }

        public void Resume()
        {
            if (mRemoteUrl == null)
            {
                throw new InvalidOperationException("Job " + mDisplayName + " has no file");
            }
            if (Interlocked.Exchange(ref mResumed, 1) == 0)
            {
                Task.Run(() => Transfer());
            }
        }

        private async Task Transfer()
        {
            DateTime giveUp = DateTime.UtcNow + mNoProgressTimeout;
            using (var client = new HttpClient())
            {
                while (true)
                {
                    try
                    {
                        using (var content = new ByteArrayContent(File.ReadAllBytes(mLocalName)))
                        using (var response = await client.PutAsync(mRemoteUrl, content))
                        {
                            response.EnsureSuccessStatusCode();
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        if (DateTime.UtcNow >= giveUp)
                        {
                            return;
                        }
                    }
                    await Task.Delay(TimeSpan.FromSeconds(10));
                }
            }
        }
    }
}

// Replacement for the Windows BITS service (Background Intelligent Transfer Service) and its COM
// interop (namespace BackgroundCopyManager), which do not exist off Windows. Only the members the
// project calls: an upload job takes one file and, once resumed, sends it in the background to the
// job's remote URL with an HTTP PUT. The job is transferring while the PUT runs, transferred once it
// succeeds, in error once the server refuses it or the no-progress timeout runs out (a failed
// connection is a transient error, retried until then). The jobs of this process are listed until
// they are completed or cancelled.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace BackgroundCopyManager
{
    public enum BG_JOB_TYPE
    {
        BG_JOB_TYPE_UPLOAD = 1
    }

    public enum BG_JOB_STATE
    {
        BG_JOB_STATE_TRANSFERRING = 2,
        BG_JOB_STATE_SUSPENDED = 3,
        BG_JOB_STATE_ERROR = 4,
        BG_JOB_STATE_TRANSIENT_ERROR = 5,
        BG_JOB_STATE_TRANSFERRED = 6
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
        void GetDisplayName(out string pVal);
        void GetState(out BG_JOB_STATE pVal);
        void Complete();
        void Cancel();
    }

    public interface IEnumBackgroundCopyJobs
    {
        void Next(uint celt, out IBackgroundCopyJob rgelt, out uint pceltFetched);
    }

    public interface IBackgroundCopyManager
    {
        void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob);
        void EnumJobs(uint dwFlags, out IEnumBackgroundCopyJobs ppEnum);
    }

    public class BackgroundCopyManagerClass : IBackgroundCopyManager
    {
        internal static readonly List<UploadJob> Jobs = new List<UploadJob>();

        public void CreateJob(string DisplayName, BG_JOB_TYPE Type, out GUID pJobId, out IBackgroundCopyJob ppJob)
        {
            byte[] id = Guid.NewGuid().ToByteArray();
            pJobId = new GUID
            {
                Data1 = BitConverter.ToUInt32(id, 0),
                Data2 = BitConverter.ToUInt16(id, 4),
                Data3 = BitConverter.ToUInt16(id, 6),
                Data4 = new byte[8]
            };
            Array.Copy(id, 8, pJobId.Data4, 0, 8);
            var job = new UploadJob(DisplayName);
            lock (Jobs)
            {
                Jobs.Add(job);
            }
            ppJob = job;
        }

        public void EnumJobs(uint dwFlags, out IEnumBackgroundCopyJobs ppEnum)
        {
            lock (Jobs)
            {
                ppEnum = new JobEnumerator(new Queue<IBackgroundCopyJob>(Jobs));
            }
        }
    }

    internal class JobEnumerator : IEnumBackgroundCopyJobs
    {
        private readonly Queue<IBackgroundCopyJob> mJobs;

        public JobEnumerator(Queue<IBackgroundCopyJob> jobs)
        {
            mJobs = jobs;
        }

        public void Next(uint celt, out IBackgroundCopyJob rgelt, out uint pceltFetched)
        {
            rgelt = mJobs.Count > 0 ? mJobs.Dequeue() : null;
            pceltFetched = rgelt != null ? 1u : 0u;
        }
    }

    internal class UploadJob : IBackgroundCopyJob
    {
        private readonly string mDisplayName;
        private readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        private Uri mRemoteUrl;
        private string mLocalName;
        private TimeSpan mNoProgressTimeout = TimeSpan.FromDays(14);
        private int mResumed;
        private volatile BG_JOB_STATE mState = BG_JOB_STATE.BG_JOB_STATE_SUSPENDED;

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
                mState = BG_JOB_STATE.BG_JOB_STATE_TRANSFERRING;
                Task.Run(() => Transfer());
            }
        }

        public void GetDisplayName(out string pVal)
        {
            pVal = mDisplayName;
        }

        public void GetState(out BG_JOB_STATE pVal)
        {
            pVal = mState;
        }

        public void Complete()
        {
            Remove();
        }

        public void Cancel()
        {
            mCancel.Cancel();
            Remove();
        }

        private void Remove()
        {
            lock (BackgroundCopyManagerClass.Jobs)
            {
                BackgroundCopyManagerClass.Jobs.Remove(this);
            }
        }

        private async Task Transfer()
        {
            DateTime giveUp = DateTime.UtcNow + mNoProgressTimeout;
            using (var client = new HttpClient())
            {
                while (!mCancel.IsCancellationRequested)
                {
                    try
                    {
                        using (var content = new ByteArrayContent(File.ReadAllBytes(mLocalName)))
                        using (var response = await client.PutAsync(mRemoteUrl, content, mCancel.Token))
                        {
                            mState = response.IsSuccessStatusCode ? BG_JOB_STATE.BG_JOB_STATE_TRANSFERRED : BG_JOB_STATE.BG_JOB_STATE_ERROR;
                            return;
                        }
                    }
                    catch (Exception)
                    {
                        if (DateTime.UtcNow >= giveUp)
                        {
                            mState = BG_JOB_STATE.BG_JOB_STATE_ERROR;
                            return;
                        }
                        mState = BG_JOB_STATE.BG_JOB_STATE_TRANSIENT_ERROR;
                    }
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(10), mCancel.Token);
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            }
        }
    }
}

namespace BackEnd.Tests.Uploads
{
    /// <summary>009's exe and its shipped config (connector URL and upload timer set by the test) as a <see cref="ProgramProcess"/>.</summary>
    public sealed class UploadsProcess : ProgramProcess
    {
        public UploadsProcess(string connectorUrl) : base("Privatia.BELLALIN.ClientUploadsService.exe")
        {
            CopyFromTestBin(config => config.Replace("http://localhost:49071", connectorUrl)
                .Replace("\"UploadTimerIntervalInMilliseconds\" value=\"180000\"", "\"UploadTimerIntervalInMilliseconds\" value=\"300\""));
        }

        /// <summary>Starts the exe with /console and waits for its "started" line.</summary>
        public UploadsProcess StartConsole()
        {
            StartAndWaitForStarted(MonoStartInfo("/console"));
            return this;
        }
    }
}

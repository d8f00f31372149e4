namespace Privatia.BELLALIN.ClientUploadsService
{
    public class UploadServiceConfigModel
    {
        public string ScreenrecordingVirtualDir { get; set; }

        public string UploadServiceProcessPriority { get; set; }

        public long UploadServiceProcessAffinity { get; set; }
    }
}

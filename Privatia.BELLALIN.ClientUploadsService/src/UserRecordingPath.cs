namespace Privatia.BELLALIN.ClientUploadsService
{
    public class UserRecordingPath
    {
        public string Path { get; set; }
    }
}

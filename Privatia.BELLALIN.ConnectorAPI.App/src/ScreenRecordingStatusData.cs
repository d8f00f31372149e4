/*
 * A snapshot of screen recording: an overall flag, the call being recorded, and each call's
 * recording status.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class ScreenRecordingStatusData
    {
        public bool IsRecording { get; set; }
        public string CurrentlyRecordedCall { get; set; }
        public CallRecordingStatus[] CallsRecordingStatus { get; set; }
    }

}

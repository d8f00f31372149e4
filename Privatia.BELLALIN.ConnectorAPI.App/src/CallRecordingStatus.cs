/*
 * Pairs a call id with whether that call is being recorded; ScreenRecordingStatusData holds an
 * array of these.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class CallRecordingStatus
    {
        public string CallId { get; set; }
        public bool IsRecording { get; set; }
    }
}

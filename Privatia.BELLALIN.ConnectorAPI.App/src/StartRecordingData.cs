/*
 * Requests that recording start, carrying one CallRecordingParams per call.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class StartRecordingData : TouchPointEventObject
    {
        public CallRecordingParams[] CallRecordings { get; set; }
    }
}

/*
 * Recording configuration payloads: upload settings, priority and affinity for the upload and
 * screen recording processes, a window and encoder to record, and a stop request that names the
 * calls and a termination time. Priorities and affinities are kept as strings, and parsing them is
 * left to consumers.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class ClientUploadData : TouchPointEventObject
    {
        public string ScreenRecordingVirtualDir { get; set; }
        public string UploadServiceProcessPriority { get; set; }
        public string UploadServiceProcessAffinity { get; set; }
    }

    public class StopRecordingData : TouchPointEventObject
    {
        public string[] CallsIds { get; set; }
        public long TerminatedTime { get; set; }
    }

    public class ScreenRecordingProcessData : TouchPointEventObject
    {
        public string ScreenRecordingProcessPriority { get; set; }
        public string ScreenRecordingProcessAffinity { get; set; }
    }

    public class ScreenRecordingDefinitionData : TouchPointEventObject
    {
        public string WindowId { get; set; }
        public string Encoder { get; set; }
    }
}

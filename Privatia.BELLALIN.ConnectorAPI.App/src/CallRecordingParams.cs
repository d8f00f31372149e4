/*
 * A flat set of per-call recording parameters: several call id fields, caller, tenant, agent and
 * group details, call direction and routing flags. StartRecordingData carries an array of these.
 * Unlike the event types, this class has no base class.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class CallRecordingParams
    {
        public string CallId { get; set; }
        public string FileName { get; set; }
        public string CallIdHex { get; set; }
        public string CompatibleCallId { get; set; }
        /// <summary>
        /// Apart from the five bool flags and ClientTimeOffsetFromServer, every field is a string,
        /// so consumers must parse values such as ArrivalTime themselves.
        /// </summary>
        public string ArrivalTime { get; set; }
        public string CallerAni { get; set; }
        public string CallerDnis { get; set; }
        public string CallerName { get; set; }
        public string CallSetName { get; set; }
        public string CallSetId { get; set; }
        public string TenantId { get; set; }
        public string TenantName { get; set; }
        public string AgentLoginName { get; set; }
        public string AgentGlobalId { get; set; }
        public string AgentFName { get; set; }
        public string AgentLName { get; set; }
        public string GroupId { get; set; }
        public string CallDir { get; set; }
        public string PhoneNumber { get; set; }
        public bool IsTransfer { get; set; }
        public string LogData { get; set; }
        public string CallerMessage { get; set; }
        public bool IsAgentToAgent { get; set; }
        public bool IsCallBack { get; set; }
        public bool IsPredictive { get; set; }
        public bool IsPreview { get; set; }
        public string MediaType { get; set; }
        public int ClientTimeOffsetFromServer { get; set; }
        public string Skills { get; set; }

    }
}

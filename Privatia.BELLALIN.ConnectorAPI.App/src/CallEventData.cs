/*
 * Call event payload with call id, caller and URL; ToString prints these three, e.g. "Caller: X,
 * CallId: 7, URL: " when URL is null.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class CallEventData:BaseEventData
    {
        public string CallId { get; set; }

        public string Caller { get; set; }

        public string URL { get; set; }

        public CallEventData():base("")
        {
        }

        public CallEventData(string eventName) : base(eventName)
        {
        }

        public override string ToString()
        {
            return string.Format("Caller: {0}, CallId: {1}, URL: {2}", Caller, CallId, URL);
        }
    }   
}

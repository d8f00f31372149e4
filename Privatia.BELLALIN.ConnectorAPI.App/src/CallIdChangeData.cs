/*
 * Reports that a call's id changed, holding both the old and the new value.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class CallIdChangeData : TouchPointEventObject
    {

        public string OldCallId { get; set; }

        public string NewCallId { get; set; }

        public CallIdChangeData()
        {
        }
    }
}

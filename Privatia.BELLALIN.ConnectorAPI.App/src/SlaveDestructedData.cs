/*
 * Payload that names, by CallId, the call a slave-destructed event concerns.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class SlaveDestructedData : TouchPointEventObject
    {
        public string CallId { get; set; }

        public SlaveDestructedData()
        {
        }
    }
}

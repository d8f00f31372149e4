/*
 * Base for command payloads; it adds nothing to BaseEventData except passing an event name
 * through.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class BaseCommandData : BaseEventData
    {
        public BaseCommandData()
        {
        }

        protected BaseCommandData(string eventName) : base(eventName)
        {
        }
    }
}

/*
 * An event envelope for touch point events plus the base class for payload objects.
 * TouchPointEventData adds an optional context, which is appended to the event name, and an
 * untyped EventObject. TouchPointEventObject subclasses get a generic ToString that lists their
 * properties.
 */
using System.Text;
using Privatia.BELLALIN.Connector.Common;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class TouchPointEventData : ConnectorEventData
    {
        public string EventContext { get; set; }

        public object EventObject { get; set; }

        public string EventNameWithContext
        {
            get { return NameAndContext(); }
        }

        public TouchPointEventData() : base()
        {
            
        }

        public TouchPointEventData(string name, string context) : base(name)
        {
            EventContext = context;
        }


        /// <summary>
        /// Joins name and context with an underscore; e.g. "AgentStateChange" with context "Main"
        /// gives "AgentStateChange_Main". A null or empty context returns the name unchanged.
        /// </summary>
        public string NameAndContext()
        {
            if (EventContext != null && EventContext != "")
            {
                return EventName + "_" + EventContext;
            }
            return EventName;
        }

    }

    public class TouchPointEventObject : ConnectorEventBase
    {
        /// <summary>
        /// Writes each property as "Key : Value," and writes "null" for a null value, e.g. "CallId
        /// : 42,State : Ringing,". The trailing comma is kept, and property order is the order
        /// GetProperties returns.
        /// </summary>
        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var item in ConnectorExtensions.GetProperties(this))
            {
                stringBuilder.AppendFormat("{0} : {1}," , item.Key , item.Value != null ? item.Value.ToString() : "null");
            }
            return stringBuilder.ToString();
        }
    }
}

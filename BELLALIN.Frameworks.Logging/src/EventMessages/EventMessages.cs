/*
 * These classes model an XML catalog of event messages for XmlSerializer: a root element holds an
 * optional common module and a list of named modules, and each module holds messages that carry a
 * numeric id. Deserialization fills only the public lists. TryGet reads a private dictionary that
 * starts empty and is filled only by Index, so a module must be indexed before any lookup can
 * succeed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

namespace BELLALIN.Frameworks.Logging.EventMessages
{
	[XmlRoot(ElementName = "eventMessages")]
	public class EventMessages
	{
		public EventMessages()
		{
			Modules = new List<EventModule>();
		}

		[XmlElement("common")]
		public EventModule CommonModule { get; set; }

		[XmlElement("module")]
		public List<EventModule> Modules { get; set; }
	}

	public class EventModule
	{
		[XmlAttribute("name")]
		public string Name { get; set; }
		[XmlAttribute("source")]
		public string Source { get; set; }
		[XmlElement("message")]
		public List<EventMessage> Messages { get; set; }

        private Dictionary<UInt32, EventMessage> IndexedMessages { get; set; }

        public EventModule()
		{
			Messages = new List<EventMessage>();
			IndexedMessages = new Dictionary<uint, EventMessage>();
        }

        public bool TryGet(Int32 msgId, out EventMessage msg)
        {
            // The signed id is cast to UInt32, so -1 is looked up as 4294967295.
            return IndexedMessages.TryGetValue((UInt32) msgId, out msg);
        }

		public void Index()
		{
			// Index rebuilds the dictionary from Messages each time it is called, so edits made to
			// the list after a call are only seen after the next call.
			IndexedMessages = new Dictionary<UInt32, EventMessage>(Messages.Count);
			foreach (var eventMessage in Messages)
			{
				// A later message with the same id overwrites an earlier one instead of throwing.
				IndexedMessages[eventMessage.MessageId] = eventMessage;
			}
        }
	}

	public class EventMessage
	{
		[XmlAttribute("type")]
		public string ErrorLevel { get; set; }
		[XmlAttribute("id")]
		public UInt32 MessageId { get; set; }
		[XmlAttribute("details")]
		public string MessageDetails { get; set; }
		[XmlAttribute("format")]
		public string MessageFormat { get; set; }

		public EventLogEntryType EventType
		{
			get
			{
				EventLogEntryType logEntryType;
				// The type attribute is matched case-insensitively, so "warning" gives Warning; a
				// null or unrecognised value gives Information.
				if (Enum.TryParse(ErrorLevel, true, out logEntryType))
				{
					return logEntryType;
				}
				return EventLogEntryType.Information;
			}
		}
	}
}

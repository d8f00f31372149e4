/*
 * Writes log lines and catalog-defined events to a Windows event log through EventLog. Plain
 * logging goes through the LoggingFacility overrides, which put a newline before the text,
 * decorate it with PrepareMessage and map the level to an entry type. Event-id writes need Init
 * first: it loads the XML catalog, selects the named module, takes the event source from that
 * module, and indexes both that module and the common module. Failures during setup and writing
 * are handed to LogOnFault, which reports them to Trace and tries to add a Warning entry.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Serialization;
using BELLALIN.Frameworks.Logging.EventMessages;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class NTEventLog : LoggingFacility
	{
		#region Properties

		/// <summary>
		/// This flag gates only the event-id Write; the plain logging overrides do not check it.
		/// </summary>
		private bool IsInitialized { get; set; }

		#endregion

        #region Fields

        /// <summary>
        /// Indexed by (int)DebugLevelType, one entry for each level value from 0 to 8; more verbose
        /// levels take the last entry.
        /// </summary>
        private readonly EventLogEntryType[] eventLogEntryTypeMap_ = {
                                                                         EventLogEntryType.Error, // 0
																		 EventLogEntryType.Error, // 1 Emergency
																		 EventLogEntryType.Error, // 2 Alert
																		 EventLogEntryType.Error, // 3 Critical
																		 EventLogEntryType.Error, // 4 Error
																		 EventLogEntryType.Warning, // 5 Warning
																		 EventLogEntryType.Warning, // 6 Notice
																		 EventLogEntryType.Information, // 7 Info
																		 EventLogEntryType.Information // 8 Debug
																	 };

		/// <summary>
		/// This field can stay null when the two-argument constructor catches a SecurityException,
		/// so every write goes through the null-conditional call.
		/// </summary>
		private readonly EventLog eventLog_;
		private EventMessages.EventMessages eventMessages_;
		private EventModule eventCommon_;
		private EventModule eventModule_;
		private string eventFilePath_;

		#endregion

		/// <summary>
		/// If a SecurityException is caught here, IsInitialized stays false. Neither path of this
		/// constructor creates a common module.
		/// </summary>
		public NTEventLog(string logName, string eventSource)
		{
			try
			{
				eventLog_ = new EventLog(logName);
				eventLog_.Source = eventSource;
				eventMessages_ = new EventMessages.EventMessages();
				eventModule_ = new EventModule();
				IsInitialized = true;
			}
			catch (SecurityException ex)
			{
				LogOnFault("Exception while initializing the EventLog - Name=" + logName + " - Source=" + eventSource, ex);
			}
		}

		/// <summary>
		/// The event source stays the fixed string set here until a successful Init replaces it
		/// with the module's Source.
		/// </summary>
		public NTEventLog(string logName = "Application")
		{
			IsInitialized = false;
			eventMessages_ = new EventMessages.EventMessages();
			eventCommon_ = new EventModule();
			eventModule_ = new EventModule();

			eventLog_ = new EventLog(logName);
			eventLog_.Source = "CC:SP Application";
		}

		/// <summary>
		/// Init returns true only when the catalog contains a module whose name equals moduleName
		/// exactly (case-sensitive). A missing file or malformed XML is logged and gives false. The
		/// catalog field is replaced even when no module matches.
		/// </summary>
		public bool Init(string eventMessagesPath, string moduleName)
		{
			try
			{
				// The flag is reset first, so a failed reload turns off event-id writes even if an
				// earlier Init succeeded.
				IsInitialized = false;
				eventFilePath_ = eventMessagesPath;
				var serializer = new XmlSerializer(typeof(EventMessages.EventMessages));

				using (var fs = new FileStream(eventMessagesPath, FileMode.Open, FileAccess.Read))
				{
					eventMessages_ = (EventMessages.EventMessages)serializer.Deserialize(fs);
				}

				if (eventMessages_.Modules.Count > 0)
				{
					var matchedModule = eventMessages_.Modules.Find(m => m.Name == moduleName);
					if (matchedModule != null)
					{
						eventModule_ = matchedModule;
						eventLog_.Source = eventModule_.Source;
						eventModule_.Index();

						// The common module is null when the XML has no common element, so it is
						// indexed only if present.
						eventCommon_ = eventMessages_.CommonModule;
						eventCommon_?.Index();
						IsInitialized = true;
					}
				}

				return IsInitialized;
			}
			catch (Exception ex)
			{
				LogOnFault("Exception while loading '" + eventMessagesPath + "' for '" + moduleName + "' module.", ex);
				return false;
			}
		}

		/// <summary>
		/// The module's messages are searched before the common module's. If the module's own list
		/// is empty the call returns silently, even when the common module has the id. The entry is
		/// written with the catalog's MessageId and the message's type.
		/// </summary>
		public void Write(int eventId, params object[] args)
		{
			string message = null;
			try
			{
				if (!IsInitialized || eventModule_.Messages.Count == 0)
				{
					return;
				}

				EventMessage msg;
				if (eventModule_.TryGet(eventId, out msg) ||
					eventCommon_?.TryGet(eventId, out msg) == true)
				{
					message = msg.MessageDetails;
					if (!String.IsNullOrEmpty(msg.MessageFormat))
					{
						// The raw format is stored before Format runs, so if Format throws, the
						// catch reports the unformatted pattern as the message.
						message = msg.MessageFormat;
						message = string.Format(msg.MessageFormat, args);
					}
					eventLog_?.WriteEntry(message, msg.EventType, (int) msg.MessageId);
				}
				else
				{
					LogOnFault(string.Format("Failed to find EventID: {0} in File: {1}", eventId, eventFilePath_));
				}
			}
			catch (Exception ex)
			{
				// In the fault text a null argument shows as <NULL> and a null args array shows as
				// <N/A>.
				var arrArgs = args != null ? string.Join(",", args.Select(x => x ?? "<NULL>")) : "<N/A>";
				var sMessage = message != null ? "- Message: " + message + " " : "";
				LogOnFault(string.Format("Exception while writing to EventLog\n{0}- EventID: {1} \n- Args: {2}", sMessage, eventId, arrArgs), ex);
			}
		}

		#region Log Facility Interface Implementation

		public override void Write(string message)
		{
			try
			{
				// This write has no level check. It is logged as Information and, when
				// PrintDebugLevel is set, tagged "[Always]".
				eventLog_?.WriteEntry(PrepareMessage(null, Environment.NewLine + message), EventLogEntryType.Information);
			}
			catch (Win32Exception ex)
			{
				LogOnFault("Exception while writing to EventLog - " + message, ex);
			}
		}

		public override void WriteLine(string message)
		{
			Write(message);
		}

		public override void Write(DebugLevelType messageLevel, string message)
		{
			// Levels that compare greater than the threshold are dropped silently.
			if (messageLevel > DebugLevel)
			{
				return;
			}

			try
			{
				// The level is clamped to the last map index, so any level above 8 is written as
				// Information.
				eventLog_?.WriteEntry(
					PrepareMessage(messageLevel, Environment.NewLine + message),
					eventLogEntryTypeMap_[Math.Min((int) messageLevel, eventLogEntryTypeMap_.Length - 1)]);
			}
			catch (Win32Exception ex)
			{
				LogOnFault("Exception while writing to EventLog - " + message, ex, messageLevel);
			}
		}

		public override void WriteLine(DebugLevelType messageLevel, string message)
		{
			Write(messageLevel, message);
		}

		/// <summary>
		/// This does the same as the level-filtered Write but skips the threshold check.
		/// </summary>
		public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
		{
			try
			{
				eventLog_?.WriteEntry(
					PrepareMessage(messageLevel, Environment.NewLine + message),
					eventLogEntryTypeMap_[Math.Min((int) messageLevel, eventLogEntryTypeMap_.Length - 1)]);
			}
			catch (Win32Exception ex)
			{
				LogOnFault("Exception while writing to EventLog - " + message, ex, messageLevel);
			}
		}

		#endregion

		#region Internal

		/// <summary>
		/// LogOnFault catches everything it raises. Text goes to Trace first and then, if the log
		/// exists, to a Warning entry. For example, level Error and message "m" give "[Error] m"
		/// followed by the exception text.
		/// </summary>
		private void LogOnFault(string message, Exception ex = null, DebugLevelType? messageLevel = null)
		{
			try
			{
				var faultBuilder = new StringBuilder();
				var levelAsStringMessage = messageLevel == null ? "" : $"[{messageLevel}] ";
				faultBuilder.AppendLine(levelAsStringMessage + message);
				if (ex != null)
				{
					faultBuilder.AppendLine(ex.ToString());
				}

				Trace.TraceError(faultBuilder.ToString());
				eventLog_?.WriteEntry(faultBuilder.ToString(), EventLogEntryType.Warning);
			}
			catch (Exception exc)
			{
				Trace.TraceError($"Exception on LogOnFault - {exc}");
			}
		}

		#endregion
	}
}

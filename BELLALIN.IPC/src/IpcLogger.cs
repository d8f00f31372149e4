using System;
using System.IO;
using BELLALIN.Interfaces.Logging;
using System.Diagnostics;

namespace BELLALIN.IPC
{
	public static class IpcLogger
	{
		public static DebugLevelType IpcLogLevel = DebugLevelType.DEBUG_LEVEL_MAX;

		public static bool DumpAsXmlEnabled = false;

		public static ILogger Logger = null;

        public static TextWriter Out = null;

        /// <param name="level">Log level of the record</param>
        /// <param name="format">The message template or sample/message name.</param>
        /// <param name="args">0 or more object reference arguments.</param>
        public static void Log(DebugLevelType level, string format, params object[] args)
		{
			// Higher levels are more verbose. A record is dropped when its level is above
			// IpcLogLevel.
			if(IpcLogLevel < level)
			{
				return;
			}

            // Output goes to both sinks when both are set.
            if (Logger != null)
            {
                Logger.ForcedLog(level, format, args);
            }

            if (Out != null)
            {
                Out.WriteLine(format, args);
            }
        }

		/// <param name="format">The message template or sample/message name.</param>
		/// <param name="args">0 or more object reference arguments.</param>
		public static void LogError(string format, params object[] args)
		{
            // Errors skip the level filter and always reach whichever sinks are set.
            if (Logger != null)
            {
                Logger.ForcedLog(DebugLevelType.DEBUG_LEVEL0, format, args);
            }

            if (Out != null)
            {
                Out.WriteLine(format, args);
            }
        }

		/// <param name="fcm">IPCv3.NET Fields Container Message source message.</param>
        /// <param name="address">IPCv3.NET source/destination address (Source or Destination, AKA Sender field)</param>
		/// <param name="caption">Message friendly printable description.</param>
		/// <param name="isIncoming">Direction of message.</param>
		public static void DumpAsXml(
			FieldsContainerMessage fcm,
			IPCAddress address,
			string caption,
			bool isIncoming = true)
		{
			// Goal: prevent extra processing with default settings.
			if (!DumpAsXmlEnabled && IpcLogLevel < DebugLevelType.DEBUG_LEVEL5)
			{
				return;
			}

			try
			{
				string prefix = String.Format("{0}: {1}", (isIncoming ? "From" : "To"), address);

				if (String.IsNullOrEmpty(caption))
				{
					caption = "IPC.NET";
				}

				// Logger is used without a null check. If it is null, the exception is caught
				// below and sent to Trace.
				IpcLogger.Logger.ForcedLog(DebugLevelType.DEBUG_LEVEL5, "%%% {0} (Start) %%% MsgType({1}) %%% {2} %%%",
				    caption, fcm.MessageType, prefix
				    );

				Logger.ForcedLog(DebugLevelType.DEBUG_LEVEL5, fcm.GetXML().ToString());

				Logger.ForcedLog(DebugLevelType.DEBUG_LEVEL5, "%%% {0} (End) %%% MsgType({1}) %%% {2} %%%",
				    caption, fcm.MessageType, prefix
				    );
			}
			catch (Exception e)
			{
				Trace.TraceError("IpcLogger.DumpAsXml ### {0}", e);
			}

		}

		public static void WriteException(string contextTag, Exception ex)
        {
            if (Logger != null)
            {
                Logger.LogException(DebugLevelType.DEBUG_LEVEL0, contextTag, ex);
            }

            if (Out != null)
            {
                Out.WriteLine("{0} ### {1} ### {2}", contextTag, ex.GetType().Name, ex.Message);
            }
		}
		
	}
}

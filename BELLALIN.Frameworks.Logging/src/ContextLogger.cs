/*
 * Decorates another ILogger by adding a fixed context text to each format string or exception tag
 * before forwarding it, placed before or after according to ContextPosition. A null, empty or
 * whitespace context turns the decoration off, and every call then passes straight through.
 */
using System;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	internal class ContextLogger: ILogger
	{
		private readonly string context;
		private readonly ILogger decoratedLogger;
		private readonly bool enabled;
		private readonly ContextPosition position;

		public enum ContextPosition
		{
			Prefix,
			Suffix
		}

		/// <summary>
		/// Has no level of its own: reads and writes the decorated logger's level.
		/// </summary>
		public DebugLevelType LogLevel
		{
			get { return decoratedLogger.LogLevel; }
			set { decoratedLogger.LogLevel = value; }
		}

		public ContextLogger(
			ILogger decoratedLogger,
			string context,
			ContextPosition position = ContextPosition.Suffix)
		{
			if(decoratedLogger == null) { throw new ArgumentNullException("decoratedLogger"); }

			this.decoratedLogger = decoratedLogger;
			this.context = context;
			this.position = position;

			enabled = !string.IsNullOrWhiteSpace(context);
		}

		public void ForcedLog(DebugLevelType level, string format, params object[] args)
		{
			if(enabled)
			{
				// Not filtered by level, as with no context. The context joins the format string
				// before formatting, so braces in the context are parsed as placeholders.
				decoratedLogger.ForcedLog(level, SurroundWithContext(format), args);
			}
			else
			{
				decoratedLogger.ForcedLog(level, format, args);
			}
		}

		public void Log(DebugLevelType level, string format, params object[] args)
		{
			if(enabled)
			{
				// Only the decorated path checks LogLevel here; the plain path leaves all
				// filtering to the decorated logger.
				if(LogLevel >= level)
				{
					decoratedLogger.Log(level, SurroundWithContext(format), args);
				}
			}
			else
			{
				decoratedLogger.Log(level, format, args);
			}
		}

		public void LogEvent(int eventId, params object[] args)
		{
			decoratedLogger.LogEvent(eventId, args);
		}

		public void LogException(DebugLevelType level, string contextTag, Exception ex)
		{
			if(enabled)
			{
				if(LogLevel >= level)
				{
					decoratedLogger.LogException(level, SurroundWithContext(contextTag), ex);
				}
			}
			else
			{
				decoratedLogger.LogException(level, contextTag, ex);
			}
		}

		/// <summary>
		/// For example, context "Db" with "Connect failed" gives "Db: Connect failed" for Prefix
		/// and "Connect failed (Db)" for Suffix. A position value outside the enum throws.
		/// </summary>
		private string SurroundWithContext(string message)
		{
			switch(position)
			{
				case ContextPosition.Prefix:
					return context + ": " + message;

				case ContextPosition.Suffix:
					return message + " (" + context + ")";

				default:
					throw new ArgumentOutOfRangeException("position", position, null);
			}
		}
	}
}

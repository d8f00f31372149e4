/*
 * A level-aware logging facility that sends each prepared line to a caller-supplied delegate
 * instead of a fixed output.
 */
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class CustomLog: LoggingFacility
	{
		private WriteHandler writeHandler;
		
		public CustomLog(WriteHandler writeHandler)
		{ this.writeHandler = writeHandler; }

		public CustomLog(WriteHandler writeHandler, int processId)
			: base(processId)
		{ this.writeHandler = writeHandler; }
		
		/// <summary>
		/// With a null handler every write is dropped silently; this overload passes no level to
		/// PrepareMessage.
		/// </summary>
		public override void Write(string message)
		{
			if(writeHandler != null)
			{
				writeHandler(PrepareMessage(null, message));
			}
		}

		/// <summary>
		/// Adds no line ending of its own, so WriteLine and Write produce the same output.
		/// </summary>
		public override void WriteLine(string message)
		{ Write(message); }

		public override void Write(DebugLevelType messageLevel, string message)
		{
			if(messageLevel <= DebugLevel && writeHandler != null)
			{
				writeHandler(PrepareMessage(messageLevel, message));
			}
		}

		public override void WriteLine(DebugLevelType messageLevel, string message)
		{ Write(messageLevel, message); }

		/// <summary>
		/// Skips the DebugLevel comparison that Write applies, so only a null handler stops the
		/// message.
		/// </summary>
		public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
		{
			if(writeHandler != null)
			{
				writeHandler(PrepareMessage(messageLevel, message));
			}
		}
	}
}

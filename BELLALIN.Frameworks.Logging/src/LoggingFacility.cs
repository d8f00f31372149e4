/*
 * This is the base class for log sinks. Subclasses supply the raw Write, WriteLine and
 * ForcedWriteLine outputs, and this class keeps the settings they share: the level threshold, the
 * prefix, the timestamp format and the id flags. PrepareMessage builds the decorated line from
 * those settings, using one StringBuilder under a lock. On top of the abstract outputs the class
 * adds format-string overloads that turn formatting and writing failures into Warning lines with
 * the caller's stack instead of throwing. It also dumps exception chains. The static WriteX
 * helpers send to Logger.Instance, not to the object they are called through.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types;

namespace BELLALIN.Frameworks.Logging
{
	public abstract class LoggingFacility
	{
		#region Properties

		public DebugLevelType DebugLevel
		{
			get { return debugLevel_; }
			set { debugLevel_ = value; }
		}

		/// <summary>
		/// The setter parses case-insensitively, and Enum.Parse also accepts numeric text such as
		/// "3". A null, empty or unknown value sets Debug rather than keeping the current level.
		/// </summary>
		public string DebugLevelAsString
		{
			get { return debugLevel_.ToString(); }
			set
			{
				try
				{
					if (!string.IsNullOrEmpty(value))
					{
						debugLevel_ = (DebugLevelType)Enum.Parse(typeof(DebugLevelType), value, true);
						return;
					}
				}
				catch (ArgumentNullException) { /* ignored */ }
				catch (ArgumentException) { /* ignored */ }

				debugLevel_ = DebugLevelType.Debug;
			}
		}

		public string Prefix
		{
			get { return prefix_; }
			set { prefix_ = value; }
		}

		public bool PrintThreadId
		{
			get { return printThreadId_; }
			set { printThreadId_ = value; }
		}

		public bool PrintTaskId
		{
			get { return printTaskId_; }
			set { printTaskId_ = value; }
		}

		public bool PrintProcessId
		{
			get { return printProcessId_; }
			set { printProcessId_ = value; }
		}

		public bool PrintDebugLevel
		{
			get { return printDebugLevel_; }
			set { printDebugLevel_ = value; }
		}

		public string TimeFormatString
		{
			get { return timeFormatString_; }
			set { timeFormatString_ = value; }
		}

		/// <summary>
		/// Only the parameterless constructor sets this to true; with the process-id constructor
		/// timestamps are taken in UTC.
		/// </summary>
		public bool UseLocalTime { get; set; }

		public int ProcessId
		{
			get { return processId_; }
		}

		public bool PrintVerboseException { get; set; }

		#endregion

		#region Fields

		/// <summary>
		/// Messages start with a threshold of Error; the subclasses shown drop any message whose
		/// level compares greater than this.
		/// </summary>
		private DebugLevelType debugLevel_ = DebugLevelType.Error;
		private string prefix_;

		private bool printThreadId_;
		private bool printTaskId_;
		private bool printProcessId_;
		private readonly int processId_ = -1;
		private bool printDebugLevel_;

		/// <summary>
		/// When this is null, PrepareMessage writes no timestamp.
		/// </summary>
		private string timeFormatString_;

		private readonly StringBuilder messageBuilder_ = new StringBuilder(1024);
		/// <summary>
		/// This lock is public so that subclasses can hold it while they build their own text
		/// around a prepared message, as Syslog does.
		/// </summary>
		public readonly object messageBuilderLockObject_ = new object();

		#endregion

		protected LoggingFacility()
		{
			processId_ = Process.GetCurrentProcess().Id;
			PrintVerboseException = true;
			UseLocalTime = true;
		}

		/// <summary>
		/// This constructor uses a process id supplied by the caller instead of the current
		/// process's id, and it leaves UseLocalTime false.
		/// </summary>
		protected LoggingFacility(int processId)
		{
			processId_ = processId;
			PrintVerboseException = true;
		}

		#region Public 'WriteLine'

		public abstract void Write(string message);
		public abstract void WriteLine(string message);

		public abstract void Write(DebugLevelType messageLevel, string message);
		public abstract void WriteLine(DebugLevelType messageLevel, string message);
		public abstract void ForcedWriteLine(DebugLevelType messageLevel, string message);

		/// <summary>
		/// If string.Format throws, for example on a placeholder index past the end of args, the
		/// failure and the call stack are logged at Warning. The message then stays empty and an
		/// empty line is still written at messageLevel. The method returns early only when writing
		/// those warnings also throws.
		/// </summary>
		public void WriteLine(DebugLevelType messageLevel, string format, params object[] args)
		{
			var message = string.Empty;

			try
			{
				message = string.Format(format, args);
			}
			catch (Exception ex)
			{
				var stackTrace = new StackTrace(true);
				var stackTraceString = stackTrace.ToString();

				try
				{
					WriteException(DebugLevelType.Warning, format, ex);
					WriteLine(DebugLevelType.Warning, "Log API was called from here:");
					WriteLine(DebugLevelType.Warning, stackTraceString);
				}
				catch (Exception) // We've failed already. Give up!
				{
					return;
				}
			}

			try
			{
				// With no extra arguments this call binds to the abstract two-argument overload
				// (the normal form wins over the params form), so it does not recurse.
				WriteLine(messageLevel, message);
			}
			catch (Exception ex)
			{
				var stackTrace = new StackTrace(true);
				var stackTraceString = stackTrace.ToString();

				try
				{
					WriteException(DebugLevelType.Warning, message, ex);
					WriteLine(DebugLevelType.Warning, "Log API was called from here:");
					WriteLine(DebugLevelType.Warning, stackTraceString);
				}
				catch (Exception) // We've failed already. Give up!
				{ }
			}
		}

		/// <summary>
		/// This mirrors the format overload of WriteLine but ends in ForcedWriteLine, which has no
		/// threshold check. Its own failure warnings still go through the level-filtered WriteLine.
		/// </summary>
		public void ForcedWriteLine(DebugLevelType messageLevel, string format, params object[] args)
		{
			var message = string.Empty;

			try
			{
				message = string.Format(format, args);
			}
			catch (Exception ex)
			{
				var stackTrace = new StackTrace(true);
				var stackTraceString = stackTrace.ToString();

				try
				{
					WriteException(DebugLevelType.Warning, format, ex);
					WriteLine(DebugLevelType.Warning, "Log API was called from here:");
					WriteLine(DebugLevelType.Warning, stackTraceString);
				}
				catch (Exception) // We've failed already. Give up!
				{
					return;
				}
			}

			try
			{
				ForcedWriteLine(messageLevel, message);
			}
			catch (Exception ex)
			{
				var stackTrace = new StackTrace(true);
				var stackTraceString = stackTrace.ToString();

				try
				{
					WriteException(DebugLevelType.Warning, message, ex);
					WriteLine(DebugLevelType.Warning, "Log API was called from here:");
					WriteLine(DebugLevelType.Warning, stackTraceString);
				}
				catch (Exception) // We've failed already. Give up!
				{ /* ignored */ }
			}
		}

		/// <summary>
		/// A null exception is ignored. When PrintVerboseException is set the formatted dump is
		/// tried first; the plain type, message and stack walk is used if that is off or if the
		/// dump yields no lines.
		/// </summary>
		public void WriteException(DebugLevelType messageLevel, string callerTitle, Exception ex)
		{
			if (ex == null) return;

			var formatted = false;
			if (PrintVerboseException)
			{
				formatted = WriteVerboseException(messageLevel, callerTitle, ex);
			}

			if (!formatted)
			{
				WriteExceptionWithStackTrace(messageLevel, callerTitle, ex);
			}
		}

		/// <summary>
		/// Every static helper from here on writes through Logger.Instance, so this instance's
		/// level and decoration settings do not apply to them.
		/// </summary>
		public static void WriteEmergency(string message)
		{
			Logger.Instance.Write(DebugLevelType.Emergency, message);
		}

		public static void WriteLineEmergency(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Emergency, message);
		}

		public static void WriteAlert(string message)
		{
			Logger.Instance.Write(DebugLevelType.Alert, message);
		}

		public static void WriteLineAlert(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Alert, message);
		}

		public static void WriteCritical(string message)
		{
			Logger.Instance.Write(DebugLevelType.Critical, message);
		}

		public static void WriteLineCritical(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Critical, message);
		}

		public static void WriteError(string message)
		{
			Logger.Instance.Write(DebugLevelType.Error, message);
		}

		public static void WriteLineError(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Error, message);
		}

		public static void WriteWarning(string message)
		{
			Logger.Instance.Write(DebugLevelType.Warning, message);
		}

		public static void WriteLineWarning(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Warning, message);
		}

		public static void WriteNotice(string message)
		{
			Logger.Instance.Write(DebugLevelType.Notice, message);
		}

		public static void WriteLineNotice(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Notice, message);
		}

		public static void WriteInfo(string message)
		{
			Logger.Instance.Write(DebugLevelType.Info, message);
		}

		public static void WriteLineInfo(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Info, message);
		}

		public static void WriteDebug(string message)
		{
			Logger.Instance.Write(DebugLevelType.Debug, message);
		}

		public static void WriteLineDebug(string message)
		{
			Logger.Instance.WriteLine(DebugLevelType.Debug, message);
		}

		#endregion

		#region Internal

		/// <summary>
		/// The parts are added in a fixed order: timestamp, prefix, process id, thread id, task id,
		/// level label, then the text. For example, with format "HH:mm:ss", Prefix "App " and
		/// PrintThreadId set, thread 7 logging "x" gives "12:00:00 App [7] x". The prefix gets no
		/// separator of its own.
		/// </summary>
		protected virtual string PrepareMessage(DebugLevelType? messageLevel, string message)
		{
			lock (messageBuilderLockObject_)
			{
				// The shared builder is cleared and refilled inside the lock, so concurrent
				// callers cannot mix their lines.
				messageBuilder_.Length = 0;
				if (TimeFormatString != null)
				{
					DateTime now = UseLocalTime ? DateTime.Now : DateTime.UtcNow;
					messageBuilder_.Append(now.ToString(TimeFormatString, CultureInfo.InvariantCulture));
					messageBuilder_.Append(" ");
				}

				if (Prefix != null)
				{
					messageBuilder_.Append(Prefix);
				}

				if (PrintProcessId)
				{
					messageBuilder_.AppendFormat("[{0}] ", processId_);
				}

				if (PrintThreadId)
				{
					messageBuilder_.AppendFormat("[{0}] ", Thread.CurrentThread.ManagedThreadId);
				}

				if (PrintTaskId)
				{
					// Task.CurrentId is null outside a running task, and then no task tag is
					// written.
					var taskId = Task.CurrentId;
					if (taskId != null)
					{
						messageBuilder_.AppendFormat("[{0}] ", Task.CurrentId);
					}
				}

				if (PrintDebugLevel)
				{
					if (messageLevel != null)
					{
						messageBuilder_.AppendFormat("[{0}] ", messageLevel.Value.Label());
					}
					else
					{
						// A null level, as passed by the level-less Write overloads, is labelled
						// "[Always]".
						messageBuilder_.Append("[Always] ");
					}
				}

				messageBuilder_.Append(message);
				message = messageBuilder_.ToString();
			}

			return message;
		}

		/// <summary>
		/// This returns false on a null exception or when the formatter gives no lines, which tells
		/// WriteException to fall back to the plain walk.
		/// </summary>
		private bool WriteVerboseException(DebugLevelType messageLevel, string callerTitle, Exception ex)
		{
			if (ex == null) return false;

			var exceptionLines = ex.ToFormattedException(callerTitle);
			if (exceptionLines == null || exceptionLines.Length == 0) return false;

			foreach (var line in exceptionLines)
			{
				WriteLine(messageLevel, line);
			}

			return true;
		}

		/// <summary>
		/// The method walks the InnerException chain from the outermost exception. For each one it
		/// writes the type and message, the error code for a COMException, and the stack frames
		/// indented with tabs, and it puts a separator line before each inner exception.
		/// </summary>
		private bool WriteExceptionWithStackTrace(DebugLevelType messageLevel, string callerTitle, Exception ex)
		{
			if (ex == null) return false;

			var exception = ex;
			while (exception != null)
			{
				// This uses the format overload, so a failure while writing one of these lines
				// becomes a warning and does not escape.
				WriteLine(messageLevel, "{0} ### {1} ### Message: {2}", callerTitle, exception.GetType().Name, exception.Message);

				if (exception is COMException)
				{
					var comException = (COMException)exception;
					// The X format prints a negative HRESULT as two's complement, so ErrorCode
					// -2147467259 appears as 0x80004005.
					WriteLine(messageLevel, "{0} ### {1} ### Error: 0x{2:X}", callerTitle, comException.GetType().Name, comException.ErrorCode);
				}

				if (!String.IsNullOrEmpty(exception.StackTrace))
				{
					WriteLine(messageLevel, "{0} ### {1} ### StackTrace:", callerTitle, exception.GetType().Name);
					var array = exception.StackTraceAsFormattedArray("\t\t{0}");
					for (int i = 0; i < array.Length; i++)
					{
						WriteLine(messageLevel, array[i]);
					}
				}

				exception = exception.InnerException;
				if (exception != null)
				{
					WriteLine(messageLevel, "----------------------------------------------------------------------------------------------------------------------------------------");
					WriteLine(messageLevel, "Inner Exception:");
				}
			}

			return true;
		}

		#endregion
	}
}

/*
 * Exception type used to signal malformed or truncated incoming message data.
 */
using System;

namespace BELLALIN.IPC
{
	public class IPCParsingException : Exception
	{
		public IPCParsingException()
		{
		}

		/// <param name="message">The exception's message.</param>
		public IPCParsingException(string message)
			:base(message)
		{
		}
	}
}

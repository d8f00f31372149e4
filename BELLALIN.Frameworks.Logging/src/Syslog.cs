/*
 * Sends log lines as UDP datagrams to a syslog listener, one datagram for each line after the
 * input is split on Logger.LineDelimiters. Each line is decorated by PrepareMessage. When a
 * facility id was given, a "<PRI>" header and a UTC timestamp are put in front; otherwise the
 * decorated text is sent as it is. Sends are asynchronous. A SocketException raised at BeginSend
 * or in SendComplete makes the client connect again to the stored host and port. Setting Host or
 * Port connects again at once.
 */
using System;
using System.Globalization;
using System.Net.Sockets;
using System.Text;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.Frameworks.Logging
{
	public class Syslog : LoggingFacility
	{
		public const string DefaultHost = "localhost";
		public const int DefaultPort = 514;
		/// <summary>
		/// ForcedWriteLine cuts text longer than this down to MaxLogSize - 1, which is 511
		/// characters. The limit counts characters, not the UTF-8 bytes that are sent.
		/// </summary>
		private const int MaxLogSize = 512;

		#region Properties

		public string Host
		{
			get { return host_; }
			set
			{
				host_ = value;
				Connect(host_, port_);
			}
		}

		public int Port
		{
			get { return port_; }
			set
			{
				port_ = value;
				Connect(host_, port_);
			}
		}

		public Syslog() : this(DefaultHost, DefaultPort)
		{ }

		public Syslog(int facilityId)
			: this(DefaultHost, DefaultPort, facilityId)
		{ }

		#endregion

		#region Fields

		private string host_ = DefaultHost;
		private int port_ = DefaultPort;

		/// <summary>
		/// A value of -1 means no priority header and no timestamp are added.
		/// </summary>
		private readonly int facilityId_ = -1;
		private readonly UdpClient udpClient_ = new UdpClient();

		#endregion

		public Syslog(string host, int port)
		{
			Connect(host, port);
		}

		public Syslog(string host, int port, int facilityId)
		{
			facilityId_ = facilityId;
			Connect(host, port);
		}

		/// <summary>
		/// For UDP, Connect only fixes the default remote endpoint that later BeginSend calls use;
		/// it sends nothing.
		/// </summary>
		public void Connect(string host, int port)
		{
			host_ = host;
			port_ = port;
			udpClient_.Connect(host, port);
		}

		/// <summary>
		/// This path takes severity from the instance threshold, not from a message level. It
		/// encodes as ASCII and does not truncate.
		/// </summary>
		public override void Write(string message)
		{
			var lines = message.Split(Logger.LineDelimiters, StringSplitOptions.None);
			foreach (var line in lines)
			{
				message = PrepareMessage(null, line);
				string messageToSend = string.Empty;
				lock (messageBuilderLockObject_)
				{
					if (facilityId_ == -1)
					{
						messageToSend = message;
					}
					else
					{
						// Levels below Debug map to severity = level - 1, and Debug or beyond map
						// to 7. For example, facility 8 with DebugLevel Warning (5) gives severity
						// 4 and the header "<012>".
						var severity = 7;
						if (DebugLevel < DebugLevelType.Debug)
						{
							severity = (int) DebugLevel - 1;
						}

						messageToSend = string.Format("<{0:000}>{1} {2}", facilityId_ + severity,
							DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), message);
					}
				}
				// ASCII encoding replaces each non-ASCII character with '?'.
				var data = Encoding.ASCII.GetBytes(messageToSend);

				// An empty line with no decoration encodes to zero bytes and is not sent.
				if (data.Length > 0)
				{
					try
					{
						udpClient_.BeginSend(data, data.Length, SendComplete, null);
					}
					catch (SocketException)
					{
						// An earlier refused line can leave the socket disconnected until its
						// completion connects again: this line is lost as well.
						Connect(host_, port_);
					}
				}
			}
		}

		public override void WriteLine(string message)
		{
			Write(message);
		}

		public override void Write(DebugLevelType messageLevel, string message)
		{
			// Messages that pass the threshold are sent through ForcedWriteLine, which takes
			// severity from the message's own level.
			if (messageLevel > DebugLevel) return;

			ForcedWriteLine(messageLevel, message);
		}

		public override void WriteLine(DebugLevelType messageLevel, string message)
		{
			Write(messageLevel, message);
		}

		private void SendComplete(IAsyncResult asyncResult)
		{
			try
			{
				udpClient_.EndSend(asyncResult);
			}
			catch (SocketException)
			{
				// Nothing listens on the target: the line is lost. Mono leaves the socket
				// disconnected after the error, so connect again for the next line.
				Connect(host_, port_);
			}
		}

		public override void ForcedWriteLine(DebugLevelType messageLevel, string message)
		{
			// Severity here comes from messageLevel. For example, facility 16 with Error (4) gives
			// severity 3 and the header "<019>".
			var lines = message.Split(Logger.LineDelimiters, StringSplitOptions.None);
			var messageToSend = string.Empty;
			var prepareMessage = string.Empty;

			foreach (var line in lines)
			{
				prepareMessage = PrepareMessage(messageLevel, line);
				lock (messageBuilderLockObject_)
				{
					if (facilityId_ == -1)
					{
						messageToSend = prepareMessage;
					}
					else
					{
						var severity = 7;
						if (messageLevel < DebugLevelType.Debug)
						{
							severity = (int)messageLevel - 1;
						}

						messageToSend = string.Format("<{0:000}>{1} {2}", facilityId_ + severity,
							DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture), prepareMessage);
					}

					if (messageToSend.Length > MaxLogSize)
					{
						// A 600-character line is sent as its first 511 characters.
						messageToSend = messageToSend.Substring(0, MaxLogSize - 1);
					}
				}

				// Unlike Write, this path encodes as UTF-8, so non-ASCII text is kept.
				var data = Encoding.UTF8.GetBytes(messageToSend);

				if (data.Length > 0)
				{
					try
					{
						udpClient_.BeginSend(data, data.Length, SendComplete, null);
					}
					catch (SocketException)
					{
						// The line that failed is dropped; connecting again only lets later lines
						// be sent.
						Connect(host_, port_);
					}
				}
			}
		}
	}
}

// Stand-in for the PJSIP softphone COM component (the registered coclasses PJSIPWrapperClass and
// PJSIPSessionClass behind 025's interop interfaces); there is no COM here. This project builds the
// assembly PJSIPWrapper_COMLib from 025's declarations plus these two managed classes under the
// coclasses' names, so "new PJSIPWrapper()" gives the stand-in. It is a small SIP user agent over
// UDP (no media, no retransmissions): calls out with INVITE, takes incoming INVITEs, answers, hangs
// up with BYE or CANCEL, sends a flash as an INFO, and reports pjsip's invite states (1 calling,
// 2 incoming, 3 early, 4 connecting, 5 confirmed, 6 disconnected). Its audio devices are the active
// ones of AudioDevices.txt in the working directory (lines Flow|State|Id|Name|Peak, as the NAudio
// stand-in reads them), numbered from 1 in file order; 0 is the default device.
// Settings (appSettings): SIPLocalPort, the UDP port it listens on (default 5060).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace PJSIPWrapper_COMLib
{
    public class PJSIPWrapperClass : PJSIPWrapper
    {
        private readonly Dictionary<string, PJSIPSessionClass> sessions = new Dictionary<string, PJSIPSessionClass>();
        private UdpClient socket;
        private int port;
        private uint nextSessionId;

        public event _IPJSIPWrapperEvents_OnIncomingCallEventHandler OnIncomingCall;
        public event _IPJSIPWrapperEvents_OnSessionStateChangeEventHandler OnSessionStateChange;
        public event _IPJSIPWrapperEvents_OnIntensityChangeEventHandler OnIntensityChange;
        public event _IPJSIPWrapperEvents_OnDeviceChangeEventHandler OnDeviceChange;
        public event _IPJSIPWrapperEvents_OnNetworkQualityChangeEventHandler OnNetworkQualityChange;
        public event _IPJSIPWrapperEvents_OnVolumeChangeEventHandler OnVolumeChange;
        public event _IPJSIPWrapperEvents_OnPJSIPErrorEventHandler OnPJSIPError;

        public string IPAddress { get; private set; }
        public string LocalUserName { get; set; } = "";
        public int MicrophoneVolume { get; set; } = 65500;
        public int SpeakerVolume { get; set; } = 65500;
        public bool MicrophoneMuted { get; set; }
        public bool SpeakerMuted { get; set; }

        public bool Initialize()
        {
            int.TryParse(ConfigurationManager.AppSettings["SIPLocalPort"] ?? "5060", out port);
            try
            {
                socket = new UdpClient(new IPEndPoint(System.Net.IPAddress.Any, port));
            }
            catch (SocketException)
            {
                return false;
            }
            IPAddress = (Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !System.Net.IPAddress.IsLoopback(a)) ?? System.Net.IPAddress.Loopback).ToString();
            new Thread(Receive) { IsBackground = true }.Start(socket);
            return true;
        }

        public void Destroy()
        {
            socket?.Close();
            socket = null;
        }

        public PJSIPSession GetSession()
        {
            return new PJSIPSessionClass(this, nextSessionId++);
        }

        public void SendDTMFFlash(int callId)
        {
            PJSIPSessionClass session;
            lock (sessions) session = sessions.Values.FirstOrDefault(s => s.Id == callId);
            if (session != null)
                session.Request("INFO", "application/dtmf-relay", "Signal=16\r\nDuration=250\r\n");
        }

        #region audio devices
        private static List<string[]> Devices(string flow)
        {
            return (File.Exists("AudioDevices.txt") ? File.ReadAllLines("AudioDevices.txt") : new string[0])
                .Select(l => l.Split('|')).Where(f => f.Length >= 4 && f[1] == "Active").ToList()
                .Select((f, i) => new[] { f[0], (i + 1).ToString(), f[3] }).Where(d => flow == null || d[0] == flow).ToList();
        }

        public int GetNumberOfDevices(int newVal)
        {
            return Devices(newVal == 0 ? "Capture" : "Render").Count;
        }

        public int GetMicrophoneId(int microphoneNumber)
        {
            return int.Parse(Devices("Capture")[microphoneNumber][1]);
        }

        public int GetSpeakerId(int speakerNumber)
        {
            return int.Parse(Devices("Render")[speakerNumber][1]);
        }

        public string GetDeviceName(int deviceId)
        {
            return deviceId == 0 ? "Default" : Devices(null).Where(d => d[1] == deviceId.ToString()).Select(d => d[2]).FirstOrDefault();
        }

        /// <summary>The device by id, else by name, else the default one: true while both flows have a device.</summary>
        public bool SetPreferredDevicesById(int microphoneId, string microphoneName, int speakerId, string speakerName)
        {
            return Devices("Capture").Count > 0 && Devices("Render").Count > 0;
        }
        #endregion

        #region SIP
        internal void Send(string message, IPEndPoint to)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(message);
                socket.Send(data, data.Length, to);
            }
            catch (Exception)
            {
                OnPJSIPError?.Invoke(2); // general transport error
            }
        }

        internal string Sdp
        {
            get { return "v=0\r\no=- 1 1 IN IP4 " + IPAddress + "\r\ns=pjmedia\r\nc=IN IP4 " + IPAddress + "\r\nt=0 0\r\nm=audio 4000 RTP/AVP 0\r\na=rtpmap:0 PCMU/8000\r\na=sendrecv\r\n"; }
        }

        internal string Contact
        {
            get { return "<sip:" + LocalUserName + "@" + IPAddress + ":" + port + ">"; }
        }

        internal string Via
        {
            get { return "SIP/2.0/UDP " + IPAddress + ":" + port + ";branch=z9hG4bK" + Guid.NewGuid().ToString("N").Substring(0, 12); }
        }

        internal void Register(PJSIPSessionClass session)
        {
            lock (sessions) sessions[session.CallId] = session;
        }

        internal void StateChanged(PJSIPSessionClass session, uint state, uint statusCode)
        {
            session.State = state;
            if (state == 6)
                lock (sessions) sessions.Remove(session.CallId);
            OnSessionStateChange?.Invoke(session.Id, state, statusCode);
            session.RaiseStateChange();
        }

        private void Receive(object state)
        {
            UdpClient udp = (UdpClient)state;
            while (true)
            {
                IPEndPoint from = new IPEndPoint(System.Net.IPAddress.Any, 0);
                SipMessage message;
                try
                {
                    message = SipMessage.Parse(Encoding.UTF8.GetString(udp.Receive(ref from)));
                }
                catch (ObjectDisposedException) { return; }
                catch (SocketException) { if (udp.Client == null) return; continue; }
                catch (Exception) { continue; }

                PJSIPSessionClass session;
                lock (sessions) sessions.TryGetValue(message["Call-ID"], out session);
                if (message.Method == "INVITE" && session == null)
                {
                    session = new PJSIPSessionClass(this, nextSessionId++);
                    session.Incoming(message, from);
                    Register(session);
                    Send(message.Response(100, "Trying", null), from);
                    StateChanged(session, 2, 0);
                    OnIncomingCall?.Invoke(session);
                }
                else if (session != null)
                {
                    session.Handle(message, from);
                }
                else if (message.Method != null && message.Method != "ACK")
                {
                    Send(message.Response(481, "Call/Transaction Does Not Exist", null), from);
                }
            }
        }
        #endregion

        public void __IncomingCallEvent(int pVal) { throw new NotSupportedException(); }
        public void __CallStateChangeEvent(int callId, int StatusCode, int resultCode) { throw new NotSupportedException(); }
        public void __PJSIPErrorEvent(int ErrorCode) { throw new NotSupportedException(); }
        public void SetLogVerbosity(int pVal) { }
    }

    public class PJSIPSessionClass : PJSIPSession
    {
        private readonly PJSIPWrapperClass wrapper;
        private SipMessage invite;
        private IPEndPoint remote;
        private string requestUri, localParty, remoteParty;
        private bool incoming;
        private int cseq;

        internal uint Id;
        internal string CallId;
        internal uint State;

        public event _IPJSIPSessionEvents_OnSessionStateChangeEventHandler OnSessionStateChange;

        internal PJSIPSessionClass(PJSIPWrapperClass wrapper, uint id)
        {
            this.wrapper = wrapper;
            Id = id;
            CallId = Guid.NewGuid().ToString("N") + "@pjsip";
        }

        internal void RaiseStateChange()
        {
            OnSessionStateChange?.Invoke(this);
        }

        internal void Incoming(SipMessage message, IPEndPoint from)
        {
            incoming = true;
            invite = message;
            remote = from;
            CallId = message["Call-ID"];
            requestUri = SipMessage.Uri(message["Contact"] ?? message["From"]);
            remoteParty = message["From"];
            localParty = message["To"] + ";tag=" + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Address is host[:port] or a sip: URI of the VCS.</summary>
        public bool CallTo(string Address, string Name)
        {
            requestUri = Address.StartsWith("sip:") ? Address : "sip:" + Address;
            string[] hostPort = requestUri.Substring(4).Split('@').Last().Split(';')[0].Split(':');
            try
            {
                IPAddress address;
                if (!IPAddress.TryParse(hostPort[0], out address))
                    address = Dns.GetHostAddresses(hostPort[0]).First(a => a.AddressFamily == AddressFamily.InterNetwork);
                remote = new IPEndPoint(address, hostPort.Length > 1 ? int.Parse(hostPort[1]) : 5060);
            }
            catch (Exception)
            {
                return false;
            }
            localParty = "\"" + Name + "\" " + wrapper.Contact + ";tag=" + Guid.NewGuid().ToString("N").Substring(0, 8);
            remoteParty = "<" + requestUri + ">";
            wrapper.Register(this);
            invite = SipMessage.Parse(Request("INVITE", "application/sdp", wrapper.Sdp));
            wrapper.StateChanged(this, 1, 0);
            return true;
        }

        public bool Answer()
        {
            if (!incoming || State != 2)
                return false;
            wrapper.Send(invite.Response(200, "OK", localParty, wrapper.Contact, "application/sdp", wrapper.Sdp), remote);
            wrapper.StateChanged(this, 4, 200);
            return true;
        }

        public bool HangUp()
        {
            if (State == 0 || State == 6)
                return false;
            if (incoming && State == 2)
                wrapper.Send(invite.Response(603, "Decline", localParty), remote);
            else if (!incoming && State < 4)
                wrapper.Send(invite.Text.Replace("INVITE sip:", "CANCEL sip:").Replace(" INVITE\r\n", " CANCEL\r\n").Split(new[] { "\r\nContent-Type" }, StringSplitOptions.None)[0] + "\r\nContent-Length: 0\r\n\r\n", remote);
            else
                Request("BYE", null, null);
            wrapper.StateChanged(this, 6, 0);
            return true;
        }

        /// <summary>Sends a request of this dialog and returns its text.</summary>
        internal string Request(string method, string contentType, string body)
        {
            string text = method + " " + requestUri + " SIP/2.0\r\nVia: " + wrapper.Via + "\r\nMax-Forwards: 70\r\nFrom: " + localParty + "\r\nTo: " + remoteParty
                + "\r\nCall-ID: " + CallId + "\r\nCSeq: " + (method == "ACK" ? cseq : ++cseq) + " " + method + "\r\nContact: " + wrapper.Contact
                + (contentType != null ? "\r\nContent-Type: " + contentType : "") + "\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body ?? "") + "\r\n\r\n" + body;
            wrapper.Send(text, remote);
            return text;
        }

        internal void Handle(SipMessage message, IPEndPoint from)
        {
            if (message.Method == null)
            {
                // A response to one of this dialog's requests.
                if (!message["CSeq"].EndsWith("INVITE") || State == 6)
                    return;
                if (message.Status >= 200)
                {
                    remoteParty = message["To"];
                    if (message.Status < 300 && message["Contact"] != null)
                        requestUri = SipMessage.Uri(message["Contact"]);
                    Request("ACK", null, null);
                    if (message.Status < 300)
                        wrapper.StateChanged(this, 4, (uint)message.Status);
                    wrapper.StateChanged(this, message.Status < 300 ? 5u : 6u, (uint)message.Status);
                }
                else if (message.Status > 100 && State < 3)
                {
                    wrapper.StateChanged(this, 3, (uint)message.Status);
                }
                return;
            }
            if (message.Method == "ACK")
            {
                if (State == 4)
                    wrapper.StateChanged(this, 5, 200);
                return;
            }
            wrapper.Send(message.Response(200, "OK", null), from);
            if (message.Method == "BYE" || message.Method == "CANCEL")
            {
                if (message.Method == "CANCEL" && State == 2)
                    wrapper.Send(invite.Response(487, "Request Terminated", localParty), remote);
                wrapper.StateChanged(this, 6, 0);
            }
        }

        public void Initialize(int pVal) { throw new NotSupportedException(); }
        public bool Reject() { throw new NotSupportedException(); }
        public bool Hold() { throw new NotSupportedException(); }
        public bool UnHold() { throw new NotSupportedException(); }
    }

    /// <summary>A SIP request or response: its first line and headers by name.</summary>
    internal class SipMessage
    {
        public string Text, Method;
        public int Status;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public string this[string name]
        {
            get { string value; return headers.TryGetValue(name, out value) ? value : null; }
        }

        public static SipMessage Parse(string text)
        {
            var message = new SipMessage { Text = text };
            int end = text.IndexOf("\r\n\r\n");
            string[] lines = (end < 0 ? text : text.Substring(0, end)).Split(new[] { "\r\n" }, StringSplitOptions.None);
            string[] first = lines[0].Split(' ');
            if (first[0] == "SIP/2.0")
                message.Status = int.Parse(first[1]);
            else
                message.Method = first[0];
            foreach (string line in lines.Skip(1))
            {
                int colon = line.IndexOf(':');
                if (colon > 0 && !message.headers.ContainsKey(line.Substring(0, colon).Trim()))
                    message.headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
            }
            if (message["Call-ID"] == null || message["CSeq"] == null)
                throw new FormatException("not a SIP message");
            return message;
        }

        public static string Uri(string nameAddress)
        {
            int open = nameAddress.IndexOf('<');
            return open < 0 ? nameAddress.Split(';')[0] : nameAddress.Substring(open + 1, nameAddress.IndexOf('>') - open - 1);
        }

        /// <summary>A response to this request; to is the To header to send (null keeps the request's).</summary>
        public string Response(int status, string reason, string to, string contact = null, string contentType = null, string body = "")
        {
            return "SIP/2.0 " + status + " " + reason + "\r\nVia: " + this["Via"] + "\r\nFrom: " + this["From"] + "\r\nTo: " + (to ?? this["To"])
                + "\r\nCall-ID: " + this["Call-ID"] + "\r\nCSeq: " + this["CSeq"] + (contact != null ? "\r\nContact: " + contact : "")
                + (contentType != null ? "\r\nContent-Type: " + contentType : "") + "\r\nContent-Length: " + Encoding.UTF8.GetByteCount(body) + "\r\n\r\n" + body;
        }
    }
}

using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ConnectorAPI;
using Xunit;

namespace BackEnd.Tests.SIP
{
    /// <summary>
    /// A copy of 026's build as a <see cref="ProgramProcess"/>, started as README says with /console;
    /// its config points WCF, the SIP connector and the PJSIP stand-in's SIP port at the test's ports
    /// (base, base+1, base+2), and AudioDevices.txt holds a headset microphone and speakers.
    /// </summary>
    public sealed class SIPHost : ProgramProcess
    {
        public const string Devices = "Capture|Active|{mic-1}|Microphone (USB Headset)|0.5\nRender|Active|{spk-1}|Speakers (USB Headset)|\n";

        public readonly string ConnectorUrl;
        public readonly int SipPort;
        readonly BlockingCollection<string> output = new BlockingCollection<string>();

        public SIPHost(int port) : base("Privatia.BELLALIN.SIPServiceHost.exe")
        {
            BaseUrl = "http://localhost:" + port + "/SIPService/SIPService/";
            ConnectorUrl = "http://localhost:" + (port + 1);
            SipPort = port + 2;
            CopyBuild("Privatia.BELLALIN.SIPServiceHost", config => config.Replace("49083", port.ToString())
                .Replace("http://localhost:49073", ConnectorUrl).Replace("\"5060\"", "\"" + SipPort + "\""));
            File.WriteAllText(Path.Combine(Dir, "AudioDevices.txt"), Devices);

            Process = Process.Start(MonoStartInfo("/console"));
            Process.OutputDataReceived += (s, e) => { if (e.Data != null) output.Add(e.Data); };
            Process.BeginOutputReadLine();
            string line;
            do Assert.True(output.TryTake(out line, 30000), "026 did not start");
            while (!line.Contains("started"));
        }

        public new JObject Get(string pathAndQuery)
        {
            return JObject.Parse(base.Get(pathAndQuery));
        }

        public JObject Initialize()
        {
            return Get("Initialize/?isPredictiveDialing=false&transport=0&rtpStartPort=4000&isSRTPAgent=false&SRTPcaCertificateName=");
        }

        /// <summary>A client of the SIP connector's SIPEventHub, as the browser agent subscribes.</summary>
        public BlockingCollection<JToken> Subscribe(params string[] eventNames)
        {
            var connected = new BlockingCollection<string>();
            var client = new ConnectorClient { Connected = (status, data) => connected.Add(data) };
            client.Open(ConnectorUrl + "/SIPEventHub");
            Assert.True(connected.TryTake(out string _, 20000), "no connection to SIPEventHub");
            var events = new BlockingCollection<JToken>();
            foreach (string name in eventNames)
                client.Subscribe<JToken>(name, data => events.Add(new JObject { ["event"] = name, ["data"] = data }));
            return events;
        }

        /// <summary>Stops the host with Enter and returns what it printed afterwards.</summary>
        public string Stop()
        {
            Process.StandardInput.WriteLine();
            Assert.True(Process.WaitForExit(20000), "026 did not stop on Enter");
            Process.WaitForExit();
            return string.Join("\n", output);
        }
    }

    /// <summary>The far end of the softphone's calls (the VCS): SIP over UDP on 127.0.0.1.</summary>
    public sealed class Vcs : IDisposable
    {
        public readonly UdpClient Udp;
        public IPEndPoint Peer;

        public Vcs(int port)
        {
            Udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
        }

        /// <summary>The next SIP message, skipping those whose first line starts otherwise.</summary>
        public string Next(string firstLine)
        {
            while (true)
            {
                Task<UdpReceiveResult> received = Udp.ReceiveAsync();
                Assert.True(received.Wait(20000), "no SIP message: waited for " + firstLine);
                Peer = received.Result.RemoteEndPoint;
                string text = Encoding.UTF8.GetString(received.Result.Buffer);
                if (text.StartsWith(firstLine)) return text;
            }
        }

        public void Send(string text, int port)
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            Udp.Send(data, data.Length, new IPEndPoint(IPAddress.Loopback, port));
        }

        /// <summary>A response to a request: its Via, From, Call-ID and CSeq; To with a tag.</summary>
        public static string Response(string request, string status)
        {
            return "SIP/2.0 " + status + "\r\nVia: " + Header(request, "Via") + "\r\nFrom: " + Header(request, "From")
                + "\r\nTo: " + Header(request, "To") + ";tag=vcs1\r\nCall-ID: " + Header(request, "Call-ID") + "\r\nCSeq: "
                + Header(request, "CSeq") + "\r\nContact: <sip:vcs@127.0.0.1>\r\nContent-Length: 0\r\n\r\n";
        }

        public static string Header(string message, string name)
        {
            foreach (string line in message.Split(new[] { "\r\n" }, StringSplitOptions.None))
                if (line.StartsWith(name + ":")) return line.Substring(name.Length + 1).Trim();
            return null;
        }

        public void Dispose() => Udp.Close();
    }
}

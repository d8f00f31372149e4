using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using BackEnd.Tests.Connector;
using Xunit;

namespace BackEnd.Tests.SIP
{
    public sealed class SIPHostFixture : IDisposable
    {
        public readonly SIPHost Host = new SIPHost(50600);
        public void Dispose() => Host.Dispose();
    }

    /// <summary>One 026 host (ports 50600-50602, the VCS on 50603), initialized by every test.</summary>
    public class SIPCallTests : IClassFixture<SIPHostFixture>
    {
        readonly SIPHost host;

        public SIPCallTests(SIPHostFixture fixture)
        {
            host = fixture.Host;
            Assert.True((bool)host.Initialize()["IsSuccessful"]);
        }

        static JToken Next(BlockingCollection<JToken> events, string name)
        {
            JToken e;
            do e = events.Next(20000);
            while ((string)e["event"] != name);
            return e["data"];
        }

        [Fact]
        public void Connect_CallsTheVcsWithTheCallInformation_PublishesTheStates_AndDisconnectSendsBye()
        {
            var events = host.Subscribe("SessionStateChange");
            using (var vcs = new Vcs(50603))
            {
                Assert.True((bool)host.Get("Connect/?vcsIp=127.0.0.1:50603&callId=c1&agentId=a1&personId=p1&listenOnly=true")["IsSuccessful"]);
                string invite = vcs.Next("INVITE sip:127.0.0.1:50603 ");
                Assert.StartsWith("\"\" <sip:personid=p1;callid=c1;agentid=a1;listenonly=1@", Vcs.Header(invite, "From"));
                Assert.Equal(1u, (uint)Next(events, "SessionStateChange")["State"]);

                vcs.Send(Vcs.Response(invite, "180 Ringing"), host.SipPort);
                Assert.Equal(3u, (uint)Next(events, "SessionStateChange")["State"]);
                vcs.Send(Vcs.Response(invite, "200 OK"), host.SipPort);
                Assert.Contains("CSeq: 1 ACK", vcs.Next("ACK "));
                // State 4 (connecting) is the one SIPService answers with a flash.
                Assert.Contains("Signal=16", vcs.Next("INFO "));
                Assert.Equal(4u, (uint)Next(events, "SessionStateChange")["State"]);
                JToken confirmed = Next(events, "SessionStateChange");
                Assert.Equal(5u, (uint)confirmed["State"]);
                Assert.False((bool)confirmed["IsEarlyMediaEstablished"]);

                Assert.True((bool)host.Get("Disconnect")["IsSuccessful"]);
                string bye = vcs.Next("BYE ");
                Assert.Equal(Vcs.Header(invite, "Call-ID"), Vcs.Header(bye, "Call-ID"));
                Assert.Equal(6u, (uint)Next(events, "SessionStateChange")["State"]);
            }
        }

        [Fact]
        public void IncomingCall_IsAnsweredAtOnce_AndPublishedWithEarlyMedia()
        {
            var events = host.Subscribe("IncomingCall", "SessionStateChange");
            using (var vcs = new Vcs(50604))
            {
                vcs.Send("INVITE sip:agent@127.0.0.1 SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1:50604;branch=z9hG4bKpd1\r\nFrom: <sip:vcs@127.0.0.1:50604>;tag=pd1\r\n"
                    + "To: <sip:agent@127.0.0.1>\r\nCall-ID: pd-call-1\r\nCSeq: 1 INVITE\r\nContact: <sip:vcs@127.0.0.1:50604>\r\nContent-Length: 0\r\n\r\n", host.SipPort);
                string ok = vcs.Next("SIP/2.0 200 ");
                Assert.Equal("pd-call-1", Vcs.Header(ok, "Call-ID"));
                Assert.Contains("m=audio", ok);
                Assert.Equal("Sip recieved incoming Call", (string)Next(events, "IncomingCall"));
                vcs.Send("ACK sip:agent@127.0.0.1 SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1:50604;branch=z9hG4bKpd1a\r\nFrom: <sip:vcs@127.0.0.1:50604>;tag=pd1\r\n"
                    + "To: " + Vcs.Header(ok, "To") + "\r\nCall-ID: pd-call-1\r\nCSeq: 1 ACK\r\nContent-Length: 0\r\n\r\n", host.SipPort);
                JToken state;
                do state = Next(events, "SessionStateChange");
                while ((uint)state["State"] != 5);
                Assert.True((bool)state["IsEarlyMediaEstablished"]);

                vcs.Send("BYE sip:agent@127.0.0.1 SIP/2.0\r\nVia: SIP/2.0/UDP 127.0.0.1:50604;branch=z9hG4bKpd2\r\nFrom: <sip:vcs@127.0.0.1:50604>;tag=pd1\r\n"
                    + "To: " + Vcs.Header(ok, "To") + "\r\nCall-ID: pd-call-1\r\nCSeq: 2 BYE\r\nContent-Length: 0\r\n\r\n", host.SipPort);
                Assert.Contains("CSeq: 2 BYE", vcs.Next("SIP/2.0 200 "));
            }
        }

        [Fact]
        public void AudioSettings_DevicesVolumesAndMute()
        {
            JObject inputs = host.Get("GetAudioInputDevices"), outputs = host.Get("GetAudioOutputDevices");
            Assert.Equal("[{\"Id\":1,\"Name\":\"Microphone (USB Headset)\"}]", inputs["Info"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.Equal("[{\"Id\":2,\"Name\":\"Speakers (USB Headset)\"}]", outputs["Info"].ToString(Newtonsoft.Json.Formatting.None));
            Assert.True((bool)host.Get("IsAudioDeviceExist")["IsSuccessful"]);
            Assert.True((bool)host.Get("SetPreferredDevicesById/?microphoneId=0&microphoneName=x&speakerId=2&speakerName=Speakers")["IsSuccessful"]);

            Assert.True((bool)host.Get("SetSpeakerVolume/?volumeUnit=1000")["IsSuccessful"]);
            Assert.True((bool)host.Get("MuteMicrophone/?isMuted=true")["IsSuccessful"]);
            Assert.Equal(1000, (int)host.Get("GetSpeakerVolume")["Info"]);
            JToken config = host.Get("GetAudioDevicesConfig")["Info"];
            Assert.True((bool)config["IsMicMuted"]);
            Assert.False((bool)config["IsSpeakerMuted"]);
            Assert.Equal(1000, (int)config["SpeakerVolume"]);
            Assert.True((bool)host.Get("MuteMicrophone/?isMuted=false")["IsSuccessful"]);
        }

        [Fact]
        public void SelectedMicrophone_UnpluggedAndBack_IsPublished()
        {
            var events = host.Subscribe("SelectedMicrophoneUnavailable", "SelectedMicrophoneAvailable", "AudioDeviceChanged");
            Assert.True((bool)host.Get("SetPreferredDevicesById/?microphoneId=1&microphoneName=Microphone&speakerId=2&speakerName=Speakers")["IsSuccessful"]);
            string devices = Path.Combine(host.Dir, "AudioDevices.txt");
            try
            {
                WriteDevices(devices, SIPHost.Devices.Replace("Capture|Active", "Capture|Unplugged"));
                Assert.Equal("{mic-1}", (string)Next(events, "AudioDeviceChanged"));
                Assert.Equal("Microphone (USB Headset)", (string)Next(events, "SelectedMicrophoneUnavailable"));
            }
            finally
            {
                WriteDevices(devices, SIPHost.Devices);
            }
            // Each change is published once: next comes the device's return, not the same change again.
            Assert.Equal("AudioDeviceChanged", (string)events.Next(20000)["event"]);
            Assert.Equal("Microphone (USB Headset)", (string)Next(events, "SelectedMicrophoneAvailable"));
        }

        // Whole at once (a rename), so the stand-in never reads half a file.
        static void WriteDevices(string path, string text)
        {
            File.WriteAllText(path + ".new", text);
            File.Replace(path + ".new", path, null);
        }

        [Fact]
        public void Ringtone_UploadedThenPlayed_ReportsTheEndOfPlayback()
        {
            var events = host.Subscribe("PlaybackStoppedEvent");
            // A start without the file fails and leaves no playback behind.
            File.Delete(Path.Combine(host.Dir, "ring.wav"));
            Assert.Equal("Error while playing ringtone. FileNotFoundException",
                (string)host.Get("StartPlayingRingtone/?outputDeviceId=2&outputDeviceName=Speakers")["ErrorDescription"]);
            // 0.3 s of 8 kHz 8-bit mono silence
            byte[] wav = new byte[44 + 2400];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("RIFF"), wav, 4);
            BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "), 0, wav, 8, 8);
            new int[] { 16, 0x00010001, 8000, 8000, 0x00080001 }.Select(BitConverter.GetBytes).SelectMany(b => b).ToArray().CopyTo(wav, 16);
            Array.Copy(System.Text.Encoding.ASCII.GetBytes("data"), 0, wav, 36, 4);
            BitConverter.GetBytes(2400).CopyTo(wav, 40);
            using (var client = new WebClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                var answer = JObject.Parse(client.UploadString(host.BaseUrl + "SetSipRingtone", "[" + string.Join(",", wav) + "]"));
                Assert.True((bool)answer["IsSuccessful"]);
                Assert.Equal("*", client.ResponseHeaders["Access-Control-Allow-Origin"]);
            }
            Assert.Equal(wav, File.ReadAllBytes(Path.Combine(host.Dir, "ring.wav")));

            Assert.True((bool)host.Get("StartPlayingRingtone/?outputDeviceId=2&outputDeviceName=Speakers")["IsSuccessful"]);
            Assert.Equal("", (string)Next(events, "PlaybackStoppedEvent"));
            JObject noDevice = host.Get("StartPlayingRingtone/?outputDeviceId=9&outputDeviceName=Headphones");
            Assert.Equal("Error while playing ringtone. DeviceNotFound", (string)noDevice["ErrorDescription"]);
        }

        [Fact]
        public void MicrophoneVisualization_PublishesThePeakScaledByTheVolume()
        {
            var events = host.Subscribe("MicrophoneVolumePeakSample");
            Assert.True((bool)host.Get("SetMicrophoneVolume/?volumeUnit=32750")["IsSuccessful"]);
            Assert.True((bool)host.Get("StartMicrophoneVisualization/?microphoneId=1&microphoneName=Microphone")["IsSuccessful"]);
            try
            {
                // the meter reads 0.5: 0.5 x 100 x 32750 / 65500
                Assert.Equal(25, (int)Next(events, "MicrophoneVolumePeakSample"));
                // the meter follows the device: 0.8 x 100 x 32750 / 65500
                File.WriteAllText(Path.Combine(host.Dir, "AudioDevices.txt"), SIPHost.Devices.Replace("|0.5", "|0.8"));
                var deadline = DateTime.UtcNow.AddSeconds(10);
                while ((int)Next(events, "MicrophoneVolumePeakSample") != 40)
                    Assert.True(DateTime.UtcNow < deadline, "the meter kept its old peak");
            }
            finally
            {
                File.WriteAllText(Path.Combine(host.Dir, "AudioDevices.txt"), SIPHost.Devices);
                Assert.True((bool)host.Get("StopMicrophoneVisualization")["IsSuccessful"]);
            }
        }
    }
}

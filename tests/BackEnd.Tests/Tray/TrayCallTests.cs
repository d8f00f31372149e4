using System.Collections.Generic;
using System.Threading;
using BackEnd.Tests.Connector;
using Privatia.BELLALIN.ConnectorAPI.App;
using Xunit;

namespace BackEnd.Tests.Tray
{
    /// <summary>Call and device pop-ups of the tray app, seen in its log and on its Xvfb screen (800x600).</summary>
    public class TrayCallTests
    {
        [Fact]
        public void AnnouncedCallsPopUpWithTitleCallerAndTheButtonsTheCallAllows()
        {
            const string url = "http://localhost:50751";
            using (ConnectorTestServer.Start(url))
            using (var agent = new TrayAppTests.Agent(url, "tray-w2", "ClientTrayIsAlive", "ClientTrayIsReady"))
            using (var tray = new TrayProcess(url, "tray-w2"))
            {
                Assert.Equal("ClientTrayIsAlive", agent.FromTray.Next(30000));
                agent.LogIn("agent7");
                Assert.Equal("ClientTrayIsReady", agent.FromTray.Next(20000));
                Assert.True(tray.Lit(480, 512, 320, 88) < 0.1, "a pop-up before any call");

                agent.Send("ConnectorNewCall", new CallNotificationInfo
                {
                    CallId = "c1", Type = "VoIP", Direction = "Incoming", State = CallState.Offered, Message = "Order &amp; billing",
                    Caller = new List<CallerData> { new CallerData("ANI", "5551234"), new CallerData("Name", "Dana") }
                });
                // The description is the call's last line; one "label value" line per caller field.
                Assert.True(tray.Logged("] Message Order &amp; billing"));
                string log = tray.Log();
                Assert.Contains("Call Notification Title : Incoming (Voice call)", log);
                Assert.Contains("Call Notification Description : ANI 5551234", log);
                Assert.Contains("] Name Dana", log);
                Assert.Contains("Pickup button is visible Reject button is visible", log);
                Thread.Sleep(1500);
                Assert.True(tray.Lit(480, 512, 320, 88) > 0.5, "no pop-up in the bottom-right corner");
                // The tray's own form is never shown: nothing else on the screen.
                Assert.True(tray.Lit(0, 0, 380, 460) < 0.01, "an empty window on the screen");

                // A predictive call reaches the agent by itself and cannot be rejected while offered.
                agent.Send("ConnectorNewCall", new CallNotificationInfo { CallId = "c2", Type = "voip", Direction = "Incoming", IsPredictive = true, State = CallState.Offered });
                Assert.True(tray.Logged("Pickup button is not visible Reject button is not visible"));

                agent.Send("SipInputDeviceNotAvailable", "Jabra");
                Assert.True(tray.Logged("ActivateInfoNotificationCard"));
                Thread.Sleep(1500);
                Assert.True(tray.Lit(381, 464, 419, 136) > 0.5, "no notification in the bottom-right corner");
            }
        }
    }
}

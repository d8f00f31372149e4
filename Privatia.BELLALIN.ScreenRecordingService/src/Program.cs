using System.Threading;

namespace Privatia.BELLALIN.ScreenRecordingService
{
    static class Program
    {
        static void Main(string[] args)
        {
            string windowId = string.Empty;
            foreach (var arg in args)
            {
                // Arguments are key=value; "/guid" names the browser window this process records for.
                var pair = arg.Split('=');
                if (pair.Length == 2 && pair[0] == "/guid")
                {
                    windowId = pair[1];
                }
            }

            ManualResetEvent stopEvent = new ManualResetEvent(false);
            ScreenRecordingAppStartup appStartup = new ScreenRecordingAppStartup(stopEvent, windowId);
            appStartup.Start();
            // Blocks until ExitScreenRecordingService sets the event, from the WCF operation or the
            // keep-alive manager.
            stopEvent.WaitOne();
            appStartup.Stop();
        }
    }
}

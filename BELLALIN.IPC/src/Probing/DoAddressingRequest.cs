/*
 * Probing command "dar": asks the socket to run an addressing request and answers the sender with
 * the directory dump. The reply is built inside the completion callback, so the dump is taken
 * after the request has finished.
 */
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC.Probing
{
    internal class DoAddressingRequest : UserCommand
    {
        public override string Command
        {
            get { return "dar"; }
        }

        public override string UsageHelp
        {
            get { return "Initiates Addressing Request to refresh internal cache."; }
        }

        public override void Process(IPCAddress fromAddress, IPCSocket ipcSocket)
        {
            IpcLogger.Log(DebugLevelType.Verbose,
                "{0}.UserCommands.DoAddressingRequest - from: {1}", args: new object[] {ipcSocket, fromAddress});
            ipcSocket.DoAddressingRequest(null, null, () =>
            {
                var str = "IPC.Probing.DoAddressingRequest ('" + Command + "'):\n\n";
                str += ipcSocket.Directory.DumpDirectory();
                this.SendResponse(ipcSocket, fromAddress, str);
            });
        }
    }
}

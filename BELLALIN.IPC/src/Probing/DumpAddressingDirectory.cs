/*
 * Probing command "dad": answers the sender with the socket's addressing directory as it stands,
 * without refreshing it first.
 */
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC.Probing
{
    internal class DumpAddressingDirectory : UserCommand
    {
        public override string Command
        {
            get { return "dad"; }
        }

        public override string UsageHelp
        {
            get { return "Dump current Addressing cache content"; }
        }

        public override void Process(IPCAddress fromAddress, IPCSocket ipcSocket)
        {
            IpcLogger.Log(DebugLevelType.Verbose,
                "{0}.UserCommands.DumpAddressingDirectory - from: {1}", args: new object[] {ipcSocket, fromAddress});
            // The title names the command and is followed by a blank line before the dump.
            var str = "IPC.Probing.DumpAddressingDirectory ('" + Command + "'):\n\n";
            str += ipcSocket.Directory.DumpDirectory();

            this.SendResponse(ipcSocket, fromAddress, str);
        }
    }
}

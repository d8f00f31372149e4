/*
 * Probing command "dcl": answers the sender with the socket's connection list dump under a title
 * line naming the command. The request is logged at verbose level before the reply is built.
 */
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC.Probing
{
    internal class DumpConnections : UserCommand
    {
        public override string Command
        {
            get { return "dcl"; }
        }

        public override string UsageHelp
        {
            get { return "Dump current Connections List content."; }
        }

        public override void Process(IPCAddress fromAddress, IPCSocket ipcSocket)
        {
            IpcLogger.Log(DebugLevelType.Verbose,
                "{0}.UserCommands.DumpConnections - from: {1}", args: new object[] {ipcSocket, fromAddress});
            var str = "IPC.Probing.DumpConnections ('" + Command + "'):\n\n";
            str += ipcSocket.DumpConnectionsList();

            this.SendResponse(ipcSocket, fromAddress, str);
        }
    }
}

/*
 * Operator command "ipcc" that closes the IPC connection socket to the address given as its first
 * argument and replies with the updated connection list.
 */
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC.Probing
{
    internal class CloseConnectionSocket : UserCommand
    {
        public override string Command
        {
            // UserCommands stores this name lower-cased, so incoming commands match it regardless
            // of case.
            get { return "ipcc"; }
        }

        public override string UsageHelp
        {
            get { return "Close IPC Connection"; }
        }

        public override void Process(IPCAddress fromAddress, IPCSocket ipcSocket)
        {
            IpcLogger.Log(DebugLevelType.Verbose,
                "{0}.UserCommands.CloseConnectionSocket - from: {1}", args: new object[] {ipcSocket, fromAddress});

            // "$1" is the first positional argument and must parse as an IPCAddress.
            if (Args.ContainsKey("$1"))
            {
                var param = Args["$1"];

                var addr = new IPCAddress(param);
                ipcSocket.CloseConnectionSocket(addr);

                var response = string.Format("Connection socket to {0} was closed.\n\n", param);
                // The reply includes the connection list so the operator can see the close took
                // effect.
                response += "IPC.Probing.DumpConnections ('" + Command + "'):\n\n";
                response += ipcSocket.DumpConnectionsList();

                // SendResponse prefixes the registered command list and echoes the request's
                // message id.
                this.SendResponse(ipcSocket, fromAddress, response);
            }
            else
            {
                // A request without the address argument closes nothing and gets only this reply.
                this.SendResponse(ipcSocket, fromAddress, "Invalid Request.");
            }
            
        }
    }
}

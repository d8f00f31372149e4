/*
 * Probing command "iph": builds a help text listing every registered command key with its
 * UsageHelp and sends it back to the sender.
 */
using System.Text;
using BELLALIN.Types;

namespace BELLALIN.IPC.Probing
{
    internal class IpcProbingHelp : UserCommand
    {
        public override string Command
        {
            get { return "iph"; }
        }

        public override string UsageHelp
        {
            get { return "Get IPC Probing Usage Help"; }
        }

        public override void Process(IPCAddress fromAddress, IPCSocket ipcSocket)
        {
            var sb = new StringBuilder();
            sb.AppendLine("IPC Probbing Commands Help:");
            sb.AppendLine("============================");
            sb.AppendLine("");

            // Read from the socket's registry when the command runs, so every command registered
            // by then is listed.
            var cmdDict = ipcSocket.InternalProbing.CommandsDict;
            // One tab-indented line per key, in the dictionary's enumeration order, not sorted.
            cmdDict.Keys.ForEach(key =>
            {
                var help = cmdDict[key].UsageHelp;
                sb.AppendLine("\t" + key + " - " + help);
            });

            var usageResp = sb.ToString();

            this.SendResponse(ipcSocket, fromAddress, usageResp);
        }
    }
}

/*
 * Registers probing commands by name and turns an incoming USER_CMD message into a command ready
 * to run. The message carries argument name fields and value fields that pair up by position, and
 * the value named $0 is the command name. ConstructCommand looks that name up case-insensitively
 * and returns a per-request clone of the registered prototype. The clone holds the arguments, the
 * message id and a header listing every known command. Process on that clone later calls
 * SendResponse, which answers with a USER_RESPONSE carrying the original message id.
 */
using System.Collections.Generic;
using System.Linq;
using BELLALIN.Interfaces.Logging;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;

namespace BELLALIN.IPC.Probing
{
    internal abstract class UserCommand
    {
        /// <summary>
        /// MemberwiseClone makes a shallow copy, so a request never changes the registered
        /// prototype. The args dictionary is shared with the caller, not copied.
        /// </summary>
        public UserCommand Clone(Dictionary<string, string> args = null, ulong originatingMessageId = 0, string headers = "")
        {
            var clone = (UserCommand)this.MemberwiseClone();

            clone.OriginatingMessageId = originatingMessageId;
            clone.Args = args;
            clone.Headers = headers;

            return clone;
        }

        public abstract string Command { get; }
        public abstract string UsageHelp { get; }

        private string Headers { get; set; }

        /// <summary>
        /// Zero unless set through Clone; SendResponse puts it into an IpcMessageId field of the
        /// reply.
        /// </summary>
        protected ulong OriginatingMessageId { get; private set; }
        protected Dictionary<string, string> Args { get; private set; }

        protected void SendResponse(IPCSocket ipcSocket, IPCAddress toAddress, string response)
        {
            var responseMsg = new FieldsContainerMessage(MessageTypes.USER_RESPONSE);
            responseMsg.AppendField(new IpcMessageId(OriginatingMessageId));

            // The text goes out in an ErrorMessage field, after the command list header and a
            // blank line.
            var hdrResp = this.Headers + "\n\n" + response;
            responseMsg.AppendField(new ErrorMessage(hdrResp));

            ipcSocket.SendUserCommandResponse(responseMsg, toAddress);
        }
        public abstract void Process(IPCAddress fromAddress, IPCSocket ipcSocket);
    }

    internal class UserCommandArg
    {
        public string Name { get; set; }
        public string Value { get; set; }
    }

    internal class UserCommands
    {
        private Dictionary<string, UserCommand> cmdDict;

        internal UserCommands()
        {
            cmdDict = new Dictionary<string, UserCommand>();
        }

        public UserCommand ConstructCommand(FieldsContainerMessage fcm)
        {
            string cmd;
            Dictionary<string, string> args;
            // A message that is not USER_CMD, unequal counts of names and values, or a missing $0
            // argument all end here with null.
            if (!TryParseCommand(fcm, out cmd, out args) || cmd == null)
            {
                IpcLogger.Log(DebugLevelType.Error,
                    "IPC.Probing.ConstructCommand - from: {0} - failed to parse command", args: new object[] {fcm.Sender});
                return null;
            }

            if (!cmdDict.ContainsKey(cmd.ToLower()))
            {
                IpcLogger.Log(DebugLevelType.Error,
                    "IPC.Probing.ConstructCommand - from: {0} - unregistered command '{1}'", 
                                args: new object[] { fcm.Sender, cmd });
                return null;
            }

            // Each request gets its own clone, so two requests never share arguments on one
            // object.
            return cmdDict[cmd.ToLower()].Clone(args, fcm.MessageId, GetHeaders());
        }

        public void Add(UserCommand cmd)
        {
            if (cmd == null || string.IsNullOrEmpty(cmd.Command))
            {
                throw new System.ArgumentException("Invalid probing command entry passed.");
            }
            // Keys are lower-cased, so registering a command again under any casing replaces the
            // earlier entry.
            this.cmdDict[cmd.Command.ToLower()] = cmd;
            IpcLogger.Log(DebugLevelType.Verbose, "IPC.UserCommands.Add - {0}", args: new object[] { cmd.Command });
        }

        public System.Collections.ObjectModel.ReadOnlyDictionary<string, UserCommand> CommandsDict
        {
            get
            {
                // A read-only wrapper over the live dictionary, not a snapshot, so later Add calls
                // show through it.
                return new System.Collections.ObjectModel.ReadOnlyDictionary<string, UserCommand>(cmdDict);
            }
        }

        /// <summary>
        /// Joins every registered key as [[key]] with " | ", for example "[[dad]] | [[dcl]]", in
        /// dictionary order.
        /// </summary>
        private string GetHeaders()
        {
            var cmdList = new List<string>();
            this.cmdDict.Keys.ToList().ForEach(x =>
            {
                cmdList.Add("[[" + x + "]]");
            });

            return string.Join(" | ", cmdList.ToArray());
        }

        private bool TryParseCommand(FieldsContainerMessage fcm, out string cmd, out Dictionary<string, string> args)
        {
            cmd = null;
            args = null;
            if (fcm.MessageType != MessageTypes.USER_CMD)
            {
                return false;
            }

            // Names and values are matched by position, so both lists must have the same count.
            var argNames = fcm[FID.userArgName];
            var argValues = fcm[FID.userArgValue];

            if (argNames.Count != argValues.Count)
            {
                return false;
            }

            args = new Dictionary<string, string>();
            var namEnumerator = argNames.GetEnumerator();
            var valEnumerator = argValues.GetEnumerator();
            // If a name appears more than once, its last value wins; that includes $0 and
            // therefore the command name.
            while (namEnumerator.MoveNext() && valEnumerator.MoveNext())
            {
                var name = ((IpcUserArgument)namEnumerator.Current).Value;
                var Value = ((IpcUserValue)valEnumerator.Current).Value;
                args[name] = Value;
                if (name == "$0")
                {
                    cmd = Value;
                }
            }

            return true;
        }
    }
}

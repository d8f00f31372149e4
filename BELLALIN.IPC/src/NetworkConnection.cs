/*
 * Base class that gives network classes such as IPCAcceptor asynchronous DNS resolution.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading.Tasks;
using BELLALIN.Interfaces.Logging;
using BELLALIN.Types.Performance;

namespace BELLALIN.IPC
{
    internal class NetworkConnection
    {
        /// <summary>
        /// Resolves hostName, logs every address, and keeps those of the requested family in
        /// resolver order. The list may be empty, and resolver errors propagate to the awaiting
        /// caller.
        /// </summary>
        protected async Task<LinkedList<IPAddress>> AsyncResolveDns(string hostName, AddressFamily family)
        {
            LinkedList<IPAddress> resultList = new LinkedList<IPAddress>();
   
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncResolveDns - Starting resolving hostname '{1}'...", this, hostName);
            IPAddress[] r = await Dns.GetHostAddressesAsync(hostName);
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncResolveDns - Finished DNS resolution for '{1}' - found: {2} resolution(s). ", this, hostName, r.Length);
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncResolveDns - ------ ", this);
            foreach (var addr in r)
            {
                IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncResolveDns - DNS mapping {1}->{2}", this, hostName, addr);
                // For example, when InterNetwork is requested, an IPv6 result is logged but
                // dropped.
                if(addr.AddressFamily == family)
                    resultList.AddLast(addr);
            }
            IpcLogger.Log(DebugLevelType.KEEP_ALIVE, "{0}:AsyncResolveDns - ------ ", this);

            return resultList;
        }


    }
}

/*
 * Holds a numeric session state and an early-media flag, set through the two-argument constructor
 * or the properties.
 */
using System;

namespace Privatia.BELLALIN.ConnectorAPI.SIP
{
    public class SessionStateChangeEventArgs
    {
        public uint State { get; set; }
        public Boolean IsEarlyMediaEstablished { get; set; }

        /// <summary>
        /// Leaves State at 0 and IsEarlyMediaEstablished false until they are assigned.
        /// </summary>
        public SessionStateChangeEventArgs()
        {

        }

        public SessionStateChangeEventArgs(uint state, Boolean isEarlyMediaEstablished)
        {
            this.State = state;
            this.IsEarlyMediaEstablished = isEarlyMediaEstablished;
        }
    }
}

/*
 * Packs a 64-bit id: the upper 32 bits come from Environment.TickCount, the next 16 from a shared
 * counter, and the low 16 from InstanceId.
 */
using System;
using System.Threading;

namespace BELLALIN.IPC
{
    class GUID
    {
        private static long _counter = 0;
        private ulong _guid;
        public GUID(long InstanceId)
        {
            _guid = (uint)Environment.TickCount;
            _guid = _guid << 32 & 0xFFFFFFFF00000000;
            // Only the counter's low 16 bits survive, so a count of 65537 packs as 1.
            _guid |= (((UInt64)Interlocked.Add(ref _counter, 1) << 16) & 0x00000000FFFF0000);
            _guid |= (((UInt64)InstanceId) & 0x000000000000FFFF);
        }
        public static implicit operator UInt64(GUID d)
        {
            return d._guid;
        }
        public static implicit operator Int64(GUID d)
        {
            return (Int64)d._guid;
        }
    }
}

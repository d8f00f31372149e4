using BELLALIN.Types.CFS;

namespace BELLALIN.IPC.DataTypes
{
    // This datatype holds the entry components
    internal class AddressingEntryInfo
    {
        /// <summary>
        /// Identifier of the message that carried this entry.
        /// </summary>
        public ulong MessageId { get; set; }

        // Used to identify the DBApplication type
        public DBApplicationType DBApplicationType { get; set; }

        // Used to identify the DBApplication instanceid
        public uint InstanceId { get; set; }

        // Whether this entry is in active state or removed
        public bool ActiveState { get; set; }

        /// <summary>
        /// Produces one bracketed line per entry, which the list joins with no separator.
        /// </summary>
        public override string ToString()
        {
            return $"[DBAppType: {DBApplicationType} - InstanceID: {InstanceId} - Active: {ActiveState}]";
        }
    }
}

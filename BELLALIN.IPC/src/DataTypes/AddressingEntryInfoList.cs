using System.Collections.Generic;

namespace BELLALIN.IPC.DataTypes
{
    // This datatype holds list of Entry components
    internal class AddressingEntryInfoList : List<AddressingEntryInfo>
    {
        // Source of the Entry insert, update or delete
        public IPCAddress Source { get; set; }

        /// <summary>
        /// Joins the entries' text directly, for example "[..][..]". An empty list gives an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            return string.Join("", this);
        }
    }
}

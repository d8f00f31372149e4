/*
 * Passes its FID and ulong straight to UInt64Field and adds nothing else.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    internal class VLUInt64Field : UInt64Field
    {
        public VLUInt64Field(FID fid, ulong value)
            : base(fid, value)
        {
        }
    }
}

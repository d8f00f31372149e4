/*
 * Field holding a ushort under UINT16; ValueField sizes its body at 2 bytes.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class UInt16Field : ValueField<ushort>
    {
        public UInt16Field(FID fid, ushort value)
            : base(fid, RepresentationType.UINT16, value)
        {
        }
    }
}

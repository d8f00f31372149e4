/*
 * Holds a single byte as a value field tagged with the UINT8 type code.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class UInt8Field : ValueField<byte>
    {
        public UInt8Field(FID fid, byte value)
            : base(fid, RepresentationType.UINT8, value)
        {
        }
    }
}

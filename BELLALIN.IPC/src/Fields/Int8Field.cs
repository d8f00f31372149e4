/*
 * Field holding an unsigned byte under INT8, with a one-byte body from ValueField.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class Int8Field : ValueField<byte>
    {
        public Int8Field(FID fid, byte value)
            : base(fid, RepresentationType.INT8, value)
        {
        }
    }
}

/*
 * Field holding a short under INT16; ValueField sizes its body at 2 bytes.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class Int16Field : ValueField<short>
    {
        public Int16Field(FID fid, short value)
            : base(fid, RepresentationType.INT16, value)
        {
        }
    }
}

/*
 * Field holding an int under INT; ValueField sizes its body at 4 bytes.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class IntField : ValueField<int>
    {
        public IntField(FID fid, int value)
            : base(fid, RepresentationType.INT, value)
        {
        }
    }
}

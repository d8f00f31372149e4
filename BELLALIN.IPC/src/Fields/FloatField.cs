/*
 * Field holding a float under FLOAT; ValueField sizes its body at 4 bytes.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    internal class FloatField : ValueField<float>
    {
        public FloatField(FID fid, float value)
            : base(fid, RepresentationType.FLOAT, value)
        {
        }
    }
}

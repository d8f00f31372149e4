/*
 * Field holding a double under DOUBLE; ValueField sizes its body at 8 bytes.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class DoubleField : ValueField<double>
    {
        public DoubleField(FID fid, double value)
            : base(fid, RepresentationType.DOUBLE, value)
        {
        }
    }
}

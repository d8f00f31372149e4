/*
 * Fixes a boolean field's value at false, supplying only its FID.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class BooleanFalseField: BooleanField
    {
        public BooleanFalseField(FID fid)
            : base(fid, false)
        {
        }
    }
}

/*
 * Fixes a boolean field's value at true, supplying only its FID.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class BooleanTrueField: BooleanField
    {
        public BooleanTrueField(FID fid)
            : base(fid, true)
        {
        }
    }
}

/*
 * Wraps a uint for a FID under U32_TIME_IN_SECONDS, as a four-byte ValueField body.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class U32TimeInSecondsField : ValueField<uint>
    {
        public U32TimeInSecondsField(FID fid, uint value)
            : base(fid, RepresentationType.U32_TIME_IN_SECONDS, value)
        {
        }
    }
}

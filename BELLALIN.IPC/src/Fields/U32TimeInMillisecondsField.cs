/*
 * Wraps a uint for a FID under the U32_TIME_IN_SECONDS representation, as a four-byte body.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class U32TimeInMillisecondsField : ValueField<uint>
    {
        public U32TimeInMillisecondsField(FID fid, uint value) 
            : base(fid, RepresentationType.U32_TIME_IN_SECONDS, value) 
        {
        }
    }
}

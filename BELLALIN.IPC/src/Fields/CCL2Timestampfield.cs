using System;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class CCL2Timestampfield : ValueField<UInt64>
    {
        /// <summary>
        /// Created with the value 0.
        /// </summary>
        public CCL2Timestampfield(FID fid) : base(fid, RepresentationType.CCL2_TimeStamp, 0) { }
    }
}

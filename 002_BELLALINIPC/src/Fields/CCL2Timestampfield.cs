using System;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class CCL2Timestampfield : ValueField<UInt64>
    {
        /// <summary>
        /// Created without an initial value.
        /// </summary>
        public CCL2Timestampfield(FID fid) : base(fid, RepresentationType.CCL2_TimeStamp) { }
    }
}

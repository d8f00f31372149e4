/*
 * Marker field under a FID with OBJECT_START representation and no value passed.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class ObjectStartField : AbstractField
    {
        public ObjectStartField(FID fid) : base(fid, RepresentationType.OBJECT_START, null, false)
        {
        }
    }
}

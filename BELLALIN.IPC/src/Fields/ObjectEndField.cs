/*
 * Marker field under a FID with OBJECT_END representation and no value.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class ObjectEndField : AbstractField
    {
        public ObjectEndField(FID fid) : base(fid, RepresentationType.OBJECT_END, null, false)
        {
        }
    }
}

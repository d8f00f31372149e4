/*
 * Marks a flag by its presence alone: the field has no body and no type code, and reads as true
 * through both value interfaces.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class BooleanPresenceField : AbstractField, IAccessibleByValue, IAccessibleByValue<bool>
    {
        public BooleanPresenceField(FID fid) : base(fid, RepresentationType.UNTYPED, null) { }
        bool IAccessibleByValue<bool>.Value { get { return true; } }
        object IAccessibleByValue.Value { get { return true; } }
    }
}

/*
 * Field under a FID with EMBEDDED_FIELD_STREAM representation, passing null and false to its base.
 */
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class EmbeddedFieldStream : AbstractField
    {
        #region Construct
        public EmbeddedFieldStream(FID fid)
            : base(fid, RepresentationType.EMBEDDED_FIELD_STREAM, null, false)
        {
        }
        #endregion
    }
}

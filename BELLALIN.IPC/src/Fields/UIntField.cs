using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    /// <summary>
    ///     A field containing an unsigned integer.
    /// </summary>
    internal class UIntField : Int32Field
    {
        /// <summary>
        /// The value arrives as a signed int and goes unchanged to Int32Field.
        /// </summary>
        public UIntField(FID fid, int value) : base(fid, value)
        {
        }
    }
}

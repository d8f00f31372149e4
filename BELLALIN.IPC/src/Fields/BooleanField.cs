using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class BooleanField : AbstractField
    {
        /// <summary>
        /// The value travels in the type code itself, so the field has no body bytes.
        /// </summary>
        public BooleanField(FID fid, bool value)
            : base(fid, value ? RepresentationType.BOOLEAN_TRUE : RepresentationType.BOOLEAN_FALSE, null)
        {
            this._value = value;
        }

        private bool _value;
        // Read from the type code, so a parsed field reports the value it carried.
        public bool Value { get { return this.BaseType == RepresentationType.BOOLEAN_TRUE; } }
    }
}

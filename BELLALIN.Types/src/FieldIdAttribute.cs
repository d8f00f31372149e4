using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// At most one per property; it maps the property's value to one message field.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class FieldIdAttribute : Attribute, IFieldAttribute
    {
        /// <summary>
        /// Field id to which the property value is written
        /// </summary>
        public FID FID { get; private set; }

        /// <summary>
        /// Indicate parameter must be sent
        /// </summary>
        public bool Mandatory { get; private set; }

        /// <summary>
        /// Type the value is converted to before the field is built; null keeps the value as is.
        /// </summary>
        public Type CompatibleValueType { get; private set; }

        public FieldIdAttribute(FID fid, bool mandatory = false, Type valueType = null)
        {
            FID = fid;
            Mandatory = mandatory;
            CompatibleValueType = valueType;
        }
    }
}

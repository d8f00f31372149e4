using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// At most one per property; each element of the list property becomes one field under FID.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class SequenceAttribute : Attribute, IFieldAttribute
    {
        /// <summary>
        /// Field id to which every element is written
        /// </summary>
        public FID FID { get; private set; }

        /// <summary>
        /// Indicate parameter must be sent
        /// </summary>
        public bool Mandatory { get; private set; }

        /// <summary>
        /// Type each element is converted to before its field is built; null keeps it as is.
        /// </summary>
        public Type CompatibleValueType { get; private set; }

        public SequenceAttribute(FID fid, bool mandatory = false, Type valueType = null)
        {
            FID = fid;
            Mandatory = mandatory;
            CompatibleValueType = valueType;
        }
    }
}

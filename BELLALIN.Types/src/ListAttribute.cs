using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// At most one per property; it maps a list property to its message fields.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class ListAttribute : Attribute, IFieldAttribute
    {
        /// <summary>
        /// Field id to which caller optional parameter value will be written
        /// </summary>
        public FID FID { get; private set; }

        /// <summary>
        /// FID of list dependent item
        /// </summary>
        public FID ItemFID { get; private set; }

        /// <summary>
        /// Indicate parameter must be sent 
        /// </summary>
        public bool Mandatory { get; private set; }

        /// <summary>
        /// Type of value setting in property transform to can includes in list
        /// For instance: if List&lt;x&gt; and valueType is y an exception will occur
        /// if the difference is between x and reflected property type y(as byte or uint) an exception will not occur - only if other behavior implemented
        /// this is for legacy code and messages and not very clear
        /// <see langword="null"/>
        /// </summary>
        public Type CompatibleValueType { get; private set; }

        /// <summary>
        /// Mandatory defaults to false. A null valueType means no compatible value type is
        /// declared.
        /// </summary>
        public ListAttribute(FID listFID, FID itemFID, bool mandatory = false, Type valueType = null)
        {
            FID = listFID;
            ItemFID = itemFID;
            Mandatory = mandatory;
            CompatibleValueType = valueType;
        }
    }
}

using System;
using BELLALIN.Types.Connectors.Enums;

namespace BELLALIN.Types.Connectors
{
    /// <summary>
    /// Parent--related info requesting service for item
    /// </summary>
    public class ParentItem
    {
        public string ItemID { get; set; }
        public uint FolderID { get; set; }

        public override string ToString()
        {
            return string.Format("ItemID={0},FolderID={1}", this.ItemID, this.FolderID);
        }

        public ParentItem Clone()
        {
            // Plain copy of the two values.
            return new ParentItem() { ItemID = this.ItemID, FolderID = FolderID };
        }

    }

    /// <summary>
    /// Specifies connector property mandatory flag.
    /// </summary>
    [global::System.AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public class ConnectorPropertyAttribute : Attribute
    {
        /// <summary>
        /// Assigns connector property name.
        /// </summary>
        public ConnectorProperties Name { get; set; }

        /// <summary>
        /// Assigns connector property being mandatory flag.
        /// </summary>
        public bool IsMandatory { get; set; }

        /// <summary>
        /// Assigns connector property being complex object flag.
        /// </summary>
        public bool IsComplexType { get; set; }

        public ConnectorPropertyAttribute()
        { }

        /// <summary>
        /// Assigns name as an attribute.
        /// </summary>
        /// <param name="name">Connector property name.</param>
        /// <param name="isMandatory">Connector property mandatory flag.</param>
        /// <param name="isComplexType">Connector property complex object flag.</param>
        public ConnectorPropertyAttribute(
            ConnectorProperties name, bool isMandatory = true, bool isComplexType = false, bool allowSaveNull = false)
        {
            Name = name;
            IsMandatory = isMandatory;
            IsComplexType = isComplexType;
            AllowSaveNull = allowSaveNull;
        }

        /// <summary>
        /// Set through the constructor's allowSaveNull argument or as a named attribute property.
        /// </summary>
        public bool AllowSaveNull { get; set; }
    }
}

using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// Defines field attribute for FIDs.
    /// </summary>
    public interface IFieldAttribute
    {
        /// <summary>
        /// Gets field id of field attribute.
        /// </summary>
        FID FID { get; }

        /// <summary>
        /// Gets mandatory flag.
        /// </summary>
        bool Mandatory { get; }

        /// <summary>
        /// Gets compatible value type.
        /// </summary>
        Type CompatibleValueType { get; }
    }
}

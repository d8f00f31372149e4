namespace BELLALIN.Types.Connectors
{
    // Enumeration of items properties
    public enum PropertyClass
    {
        /// <summary>
        /// Values are implicit, 0 to 3. None is 0 and is the default.
        /// </summary>
        None,
        CustomProperty,
        StandardItemSchema,
        CustomCode
    }
}

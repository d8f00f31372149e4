using System;

namespace BELLALIN.Types
{
    /// <summary>
    /// Marks a property holding a message data object whose fields are written into the parent
    /// message, with no markers around them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PatternItemAttribute : Attribute
    {
        /// <summary>
        /// Indicate the item must be sent; a null optional item is skipped.
        /// </summary>
        public bool Mandatory { get; private set; }

        public PatternItemAttribute(bool mandatory = false)
        {
            Mandatory = mandatory;
        }
    }

    /// <summary>
    /// Marks a list of message data objects whose fields are written into the parent message one
    /// object after another.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class PatternSequenceAttribute : Attribute
    {
    }

    /// <summary>
    /// Marks a property that returns a ready-made message; that message is sent as it is.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class RawMessageAttribute : Attribute
    {
    }
}

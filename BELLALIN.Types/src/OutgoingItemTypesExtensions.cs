using System;
namespace BELLALIN.Types
{
    /// <summary>
    /// An extension method that maps each OutgoingItemTypes value to the matching ItemTypes value.
    /// NONE becomes Unknown and NEW becomes OutgoingEmail.
    /// </summary>
    public static class OutgoingItemTypesExtensions
    {
        public static ItemTypes ToItemTypes(this OutgoingItemTypes t)
        {
            switch (t)
            {
                case OutgoingItemTypes.NONE:
                    return ItemTypes.Unknown;
                case OutgoingItemTypes.FORWARD:
                    return ItemTypes.Forward;
                case OutgoingItemTypes.NEW:
                    return ItemTypes.OutgoingEmail;
                case OutgoingItemTypes.REPLY:
                    return ItemTypes.Reply;
                // Any other value, including an undefined numeric cast, throws
                // NotSupportedException naming that value.
                default:
                    throw new NotSupportedException(t.ToString());
            }
        }
    }
}

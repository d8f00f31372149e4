namespace BELLALIN.Types
{
    /// <summary>
    /// Item Types, that describes what kind of call or operation about to execute
    /// </summary>
    public enum OutgoingItemTypes { NONE = 0, REPLY = 1, FORWARD = 2, NEW = 3 };
}

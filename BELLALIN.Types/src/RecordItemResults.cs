/*
 * Result codes for recording an item; GENERAL_ERROR is -1 and SUCCESS is 0, the default value.
 */
namespace BELLALIN.Types
{
    /// <summary>
    /// Record Item Result codes
    /// </summary>
    public enum RecordItemResults
    {
        GENERAL_ERROR = -1,
        SUCCESS = 0,
        OPERATION_CANCELLED = 1,
        OPERATION_TIMEOUT = 2,
        MSR_NOT_FOUND = 3,
        TENANT_NOT_FOUND = 4,
        FOLDER_NOT_FOUND = 5,
        ITEM_NOT_FOUND = 6,
        MEDIA_NOT_FOUND = 7,
        INVALID_FOLDER = 8,
        INVALID_ITEM_STATE = 9,
        /// <summary>
        /// Sits one past INVALID_ITEM_STATE and ends the numbered range.
        /// </summary>
        LAST_ITEM_STATE_RESULT = 10
    };
}

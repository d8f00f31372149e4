namespace BELLALIN.Types
{
    #region Enumerations

    /// <summary>
    /// Enlists all internal error codes along with success code.
    /// <remarks>ID ranges for various codes:
    ///          success: 0
    /// CFS specific codes: 257..512
    ///  MS- reserved codes:  -1..256
    ///  MS- available codes: 513..1000
    ///  MS- common codes: 5000..6000
    /// </remarks>
    /// </summary>
    public enum InternalErrorCodes
    {
        /// <summary>
        /// Resolves to -2, so it sits below every defined code; MS_GENERAL_ERROR can be referenced
        /// here before its declaration because enum members may use later members.
        /// </summary>
        FIRST_INTERNAL_ERROR_CODES = MS_GENERAL_ERROR - 1,

        MS_TIMEOUT_EXPIRED = 1,
        /// <summary>
        /// Alias members carry the same value as their MS_ counterparts, so converting the value
        /// back to a name may return either one.
        /// </summary>
        TIMEOUT_EXPIRED = MS_TIMEOUT_EXPIRED,

        MS_TASK_CANCELLED = 2,
        TASK_CANCELLED = MS_TASK_CANCELLED,
        MS_INVALID_ARGUMENT = 3,
        MS_NOT_STARTED = 5,
        NOT_STARTED = MS_NOT_STARTED,
        MS_THREAD_ABORTED = 6,
        THREAD_ABORTED = MS_THREAD_ABORTED,
        MS_EXCEPTION = 7,
        EXCEPTION = MS_EXCEPTION,

        /// <summary>
        /// CFS codes run from 257 to 266 as offsets from this base; inserting or reordering entries
        /// shifts every later value.
        /// </summary>
        CFS_MISSING_MSG_DATA = 257,
        CFS_UNKNOWN_TABLE = CFS_MISSING_MSG_DATA + 1,
        CFS_FAILED_TO_PARSE_TABLE = CFS_MISSING_MSG_DATA + 2,
        CFS_SEND_REQUEST_TIMEOUT = CFS_MISSING_MSG_DATA + 3,
        CFS_SEND_REQUEST_FAILURE = CFS_MISSING_MSG_DATA + 4,
        CFS_SEND_REQUEST_OK = CFS_MISSING_MSG_DATA + 5,
        CFS_CONFIG_REQUEST_NAK = CFS_MISSING_MSG_DATA + 6,
        CFS_NO_AVAILABLE_CFM = CFS_MISSING_MSG_DATA + 7,
        CFS_GENERAL_ERROR = CFS_MISSING_MSG_DATA + 8,
        CFS_CONFIG_REQUEST_CANCELATION = CFS_MISSING_MSG_DATA + 9,

        /// <summary>
        /// Negative value shared by no other member; checks on MS_SUCCESS (0) alone treat it as a
        /// failure like any positive code.
        /// </summary>
        MS_GENERAL_ERROR = -1,
        MS_SUCCESS = 0,
        SUCCESS = MS_SUCCESS,

        MS_RESERVED_FIRST_COMMON_ERROS_CODDE = 5000,

        MS_TENANT_NOT_EXIST = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 1,
        MS_ITEM_NOT_FOUND = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 2,
        MS_ITEM_IS_PULLING = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 3,
        MS_MSR_NOT_FOUND = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 4,
        MS_FOLDER_NOT_FOUND = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 5,
        MS_OPERATION_TIMEOUT = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 6,
        MS_OPERATION_CANCELLED = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 7,
        MS_MEDIA_NOT_FOUND = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 8,
        MS_INVALID_FOLDER = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 9,

        /// <summary>
        /// Resolves to 6000, closing the common range that starts at 5000, so it lies above
        /// LAST_INTERNAL_ERROR_CODES (1000).
        /// </summary>
        RESERVED_LAST_COMMON_ERROS_CODDE = MS_RESERVED_FIRST_COMMON_ERROS_CODDE + 1000,

        MS_FAILED_TO_CREATE_FOLDER = 513,
        MS_FAILED_TO_CREATE_TENANT = 514,

        MS_ITEM_STATE_MISMATCH = 515,
        /// <summary>
        /// No member has the value 516 or 528, so a cast from those numbers yields an undefined
        /// enum value.
        /// </summary>
        MS_ITEM_LOCK_FAILURE = 517,
        MS_ITEM_UNLOCK_FAILURE = 518,

        MS_ATTACHMENT_TOO_LARGE = 519,
        MS_ATTACHMENT_NOT_FOUND = 520,

        MS_FAILED_TO_UPDATE_FOLDER = 521,

        MS_FAILED_TO_VERIFY_FOLDERS = 522,
        MS_UNSUPPORTED_FOLDER = 523,
        MS_FAILED_TO_GET_MSRCONNECTOR = 524,
        MS_FAILED_TO_GET_TENANT_INFO = 525,

        MS_FAILED_TO_GET_FOLDER_INFO = 526,
        MS_FAILED_TO_CREATE_MSRCONNECTOR = 527,
        MS_FAILED_TO_DELETE_CALLPART_ITEM = 529,
        MS_FAILED_TO_VERIFY_TENANT = 530,

        /// <summary>
        /// Marks the top of the 513..1000 range, not the largest value in the enum, since common
        /// codes reach 6000.
        /// </summary>
        LAST_INTERNAL_ERROR_CODES = 1000
    };

    /// <summary>
    /// Enlists types of item on a topic.
    /// </summary>
    public enum ItemTypes
    {
        Unknown = 0,
        Reply = 1,
        Forward = 2,
        OutgoingEmail = 3,
        IncomingEmail = 4,
        Callback = 5,
        Voicemail = 6
    };

    /// <summary>
    /// Represents Media Streams List
    /// </summary>
    public enum MediaStreamTypes
    {
        /// <summary>
        /// Only member below zero, so code that indexes arrays by channel must exclude it first.
        /// </summary>
        NO_MEDIASTREAM = -1,
        MEDIASTREAM_CHAT = 0,
        MEDIASTREAM_PSTN = 1,
        MEDIASTREAM_EMAIL = 2,
        MEDIASTREAM_VOIP = 3,
        MEDIASTREAM_CALLBACK = 4,
        MEDIASTREAM_VOICEMAIL = 5
    }

    /// <summary>
    /// Direction of a recorded call. The screen recording service uses two sets of names;
    /// the second set takes the value of the member of the same meaning.
    /// </summary>
    public enum CallDirectionTypes
    {
        Incoming = 1,
        OutDial = 2,
        Conference = 3,
        CallBack = 4,
        PredictiveOutDial = 5,
        PreviewOutDial = 6,
        InDial = Incoming,
        Internal = Conference,
        CallBackCall = CallBack,
        PredictiveCall = PredictiveOutDial,
        PreviewCall = PreviewOutDial
    }

    /// <summary>
    /// Enlists states of item that reside on a topic.
    /// </summary>
    public enum ItemStates
    {
        /// <summary>
        /// Both negative states sort below None, so ordering comparisons on states place them
        /// first.
        /// </summary>
        Null = -2,
        Invalid = -1,
        None = 0,
        Unmapped = 1,
        MapPending = 2,
        Mapped = 3,
        RoutePending = 4,
        Routed = 5,
        Deferred = 6,
        Archived = 7,
        SendPending = 8,
        ReadyToSend = 9,
        /// <summary>
        /// New states must stay below this sentinel so that it remains one past the last real
        /// state.
        /// </summary>
        LastItemState = 10     // insert new value above
    };

    /// <summary>
    /// Importance level, low-normal-high.
    /// </summary>
    public enum Importance
    {
        Low = 0,
        Normal = 1,
        High = 2
    };

   
    /// <summary>
    /// Enlists move reason
    /// </summary>
    public enum ItemMoveReason
    {
        UNSPECIFIED = 0,
        /// <summary>
        /// Members without explicit values count up from 0 by one, so reordering or inserting
        /// entries changes the stored numbers.
        /// </summary>
        SYSTEM_UNABLE_TO_MATCH_CALL_ROUTING_RULES,
        AGENT_ACTION,
        CALL_IN_QUEUE_TIME_MAXED_OUT,
        SYSTEM_UNABLE_TO_PROCESS_HEADERS,
        SCRIPT_ACTION,
        /// <summary>
        /// Sentinel equal to the count of real reasons (6); keep it last.
        /// </summary>
        LAST_VALUE
    };

    /// <summary>
    /// Enlists item rejection reasons
    /// </summary>
    public enum ItemRejectReasons
    {
        /// <summary>
        /// Zero means the item was accepted; every later reason is numbered implicitly in
        /// declaration order.
        /// </summary>
        NotRejected = 0,
        NotSupportedDeliveryStatusNotification,
        MessageSizeExceedingMailboxLimits,
        HeaderInvalid,
        HeaderMandatoryIsMissing,
        NoAssociatedFolderMatching,
        MatchingGeneralError,
        MediaIsDisabled,
        FailedToCreateMSRItem,
        DuplicateMSRItem,
        AttachmentsCountOutOfRange,
        UnExpectedAttachmentContentType,
        FailedToAddItemAttachment
    };

    #endregion
}

/*
 * Gives fixed int codes to a long list of named identifiers. Most codes sit in ascending runs that
 * start at round hexadecimal values such as 0x1000, 0x8000, 0xA000 and 0xB000, with gaps between
 * runs. Some members share a value, either by repeating a number or by naming another member, so
 * one code can go by several names. The enum holds no logic: its numbers are the whole contract,
 * so any code that stores, compares or exchanges them depends on each member keeping its value.
 * Besides the codes, it holds a -1 invalid marker, a zero member that is the type's default,
 * members that mark the end of a run, and a top member above all the others.
 */
namespace BELLALIN.Types 
{
    /// <summary>
    /// The underlying type is int and every member has an explicit value, so a FID can hold any
    /// int. A cast from a number with no member gives an unnamed value, not an error. default(FID),
    /// and any new field or array element of this type, is 0, the member named reserved. Enum
    /// members are compile-time constants, so assemblies that use them store the numbers
    /// themselves. Renumbering a member changes the meaning of stored or exchanged codes, and every
    /// assembly that uses the enum must be rebuilt.
    /// </summary>
    public enum FID
    {
        /// <summary>
        /// This is the only negative member; every other value is 0 or larger, so a sign test tells
        /// it apart from all real codes. In unchecked arithmetic it becomes 65535 as a ushort, a
        /// value that no member uses.
        /// </summary>
        FID_INVALID = -1,
        /// <summary>
        /// GLOBAL_FID_BASE, IPC_FID_BASE and IPC_SOURCE_ADDRESS all equal 64, and SOURCE_ADDRESS
        /// and IPC_MSG_SOURCEADDR near the end equal it too, so five names share one value.
        /// Enum.ToString and Enum.GetName return only one of them, and which one is not specified.
        /// C# rejects any two of them as case labels in the same switch. No member takes a value
        /// from 1 to 63.
        /// </summary>
        GLOBAL_FID_BASE = 64,
        IPC_FID_BASE = 64,
        /// <summary>
        /// From here to IS_KCO the values run from 64 to 97 with one member per value and no gap. A
        /// new code here would collide with an existing one unless it takes a value above 97.
        /// </summary>
        IPC_SOURCE_ADDRESS = 64,
        IPC_DESTINATION_ADDRESS = 65,
        IPC_FINAL_DESTINATION_ADDRESS = 66,
        IPC_HOP_DESTINATION_ADDRESS = 67,
        IPC_DESTINATION_ADDRESSES = 68,
        IPC_HOP_SOURCE_ADDRESS = 69,
        IPC_STRIPPABLE_MARK = 70,
        IPC_REPLY_ADDRESS = 71,
        USER_REPLY_ADDRESS = 72,
        IPC_USE_REPLYTO_RESPOND = 73,
        IPC_MESSAGE_ID = 74,
        USER_MESSAGE_ID = 75,
        IPC_ORIGINATING_MESSAGE_ID = 76,
        IPC_ADDRESS = 77,
        IPC_NAME = 78,
        IPC_NAME_ID = 79,
        IPC_MACHINE_NAME = 80,
        IPC_MACHINE_NAME_ID = 81,
        IPC_FULL_QUEUE_NAME = 82,
        IPC_FULL_QUEUE_NAME_ID = 83,
        IPC_ADDRESSING_REQUEST_SUBTYPE = 84,
        IPC_REQUEST_TYPE = 85,
        IPC_RESPONSE_TYPE = 86,
        IPC_ASYNCHRONOUS_TYPE = 87,
        BASIC_STRING = 88,
        BASIC_INDEX = 89,
        MESSAGE_TYPE = 90,
        MESSAGE_SUBTYPE = 91,
        IPC_SEND_MESSAGE_NUMBER = 92,
        IPC_HOP_ADDRESS = 93,
        IPC_ADDRESSING_EXTENSION_PRESENCE = 94,
        IPC_REGISTERED_ADDRESS = 95,
        IPC_ADDRESS_NAMEPORT = 96,
        /// <summary>
        /// Used as FID for embedded Message Context
        /// </summary>
        IS_KCO = 97,
        /// <summary>
        /// Values 98 to 112 have no member. These three take 113 to 115, and the aliases
        /// userArgName and userArgValue near the end equal the second and the third.
        /// </summary>
        IPC_USER_CMD = 113,
        IPC_USER_ARG = 114,
        IPC_USER_VAL = 115,
        /// <summary>
        /// Values 252 to 255 are the top four that fit in one unsigned byte. Values 256 to 4095
        /// have no member, so every code declared so far except -1 fits in a byte.
        /// </summary>
        ERROR_MESSAGE = 252,
        TEST_FID = 253,
        /// <summary>
        /// ERROR_STATUS (254) and EXTENDED_ERROR_STATUS (44815) are separate values, so a
        /// comparison against one never matches the other.
        /// </summary>
        ERROR_STATUS = 254,
        /// <summary>
        /// The alias embeddedMessage near the end equals this value, 255.
        /// </summary>
        EMBEDDED_RAW_BINARY_MESSAGE = 255,
        /// <summary>
        /// 4096 is 0x1000. From here to FID_AGENT_LOGON_TIME the values rise by one for each
        /// distinct code and end at 4206, with the two pairs below sharing 4098 and 4099.
        /// </summary>
        GENERIC_TIMEOUT_IN_SECONDS = 4096,
        NOMINAL_MAXIMUM_RESPONSE_SIZE = 4097,
        /// <summary>
        /// IS_ACK and WAS_SUCCESSFUL are one value, 4098, and IS_NAK and WAS_UNSUCCESSFUL are one
        /// value, 4099. A test against either name of a pair matches the same code, and turning
        /// 4098 into text may give either name.
        /// </summary>
        IS_ACK = 4098,
        WAS_SUCCESSFUL = 4098,
        IS_NAK = 4099,
        WAS_UNSUCCESSFUL = 4099,
        /// <summary>
        /// ACK_OR_NAK has its own value, 4100, so a field tagged with it never equals IS_ACK or
        /// IS_NAK in a comparison.
        /// </summary>
        ACK_OR_NAK = 4100,
        IS_FIRST = 4101,
        IS_LAST = 4102,
        SUBMESSAGE_NUMBER = 4103,
        /// <summary>
        /// PART_N_OF_M, PART_N and OF_M are three distinct values, 4104 to 4106. Nothing in the
        /// enum derives one from the others.
        /// </summary>
        PART_N_OF_M = 4104,
        PART_N = 4105,
        OF_M = 4106,
        MONITORED_ADDRESS = 4107,
        MONITORING_ADDRESS = 4108,
        CS_PRIMARY_IPC_ADDRESS = 4109,
        TABLE_NAME = 4110,
        ROW_KEY = 4111,
        ROW_ID = 4112,
        AGENT_UNAVAILABLE_REASONCODE = 4113,
        AGENT_GROUP_GLOBAL_ID = 4114,
        AGENT_IPC_ADDRESS = 4115,
        AGENT_IPC_CONTROL_ADDRESS = 4116,
        AGENT_IPC_MEDIA_STREAM_ADDRESS = 4117,
        AGENT_LOCAL_ID = 4118,
        AGENT_GLOBAL_ID = 4119,
        AGENT_PERSONID = 4120,
        AGENT_SCHEDULING_PRIORITY = 4121,
        AGENT_SCHEDULING_CLASS_ID = 4122,
        AGENT_SCHEDULING_DISCIPLINE_ID = 4123,
        AGENT_CHOICE_DISCIPLINE_ELEMENT = 4124,
        FID_AGENT_STATE = 4125,
        AGENT_CM_CALLREJECT_CODE = 4126,
        AGENT_DISPLAY_STATE = 4127,
        AGENT_STATE_TRANSITION_TIME = 4128,
        AGENT_STATE_HISTORY = 4129,
        AGENT_UNAVAILABLE_HISTORY = 4130,
        BIND_TYPE = 4131,
        BOOLEAN_SKILL = 4132,
        BOOLEAN_SKILL_COLLECTION = 4133,
        MEASURED_SKILL = 4134,
        MEASURED_SKILL_COLLECTION = 4135,
        AGENT_SKILL_RANGE = 4136,
        AGENT_SKILL_RANGE_COLLECTION = 4137,
        /// <summary>
        /// REQUIREMENT_HAS to REQUIREMENT_EXCLUSIVE take eight consecutive values, 4138 to 4145, so
        /// a range test between the first and the last covers exactly these eight. A member
        /// inserted between them would need a renumber of the rest.
        /// </summary>
        REQUIREMENT_HAS = 4138,
        REQUIREMENT_EQ = 4139,
        REQUIREMENT_LT = 4140,
        REQUIREMENT_LE = 4141,
        REQUIREMENT_GT = 4142,
        REQUIREMENT_GE = 4143,
        REQUIREMENT_INCLUSIVE = 4144,
        REQUIREMENT_EXCLUSIVE = 4145,
        CALL_SKILL_REQUIREMENTS = 4146,
        CALL_SCHEDULING_PRIORITY = 4147,
        CALL_SCHEDULING_CLASS_ID = 4148,
        CALL_SCHEDULING_DISCIPLINE_ID = 4149,
        CALL_CHOICE_DISCIPLINE_ELEMENT = 4150,
        CM_CALL_STATE = 4151,
        CM_CALL_ENUMERATION_RESULT = 4152,
        CM_AGENT_ENUMERATION_RESULT = 4153,
        BOOLEAN_SKILL_REQUIREMENTS = 4154,
        RELATIONAL_SKILL_REQUIREMENTS = 4155,
        RANGE_SKILL_REQUIREMENTS = 4156,
        CALL_TERMINAL_REQUIREMENTS = 4157,
        BOOLEAN_TERMINAL_REQUIREMENTS = 4158,
        RELATIONAL_TERMINAL_REQUIREMENTS = 4159,
        RANGE_TERMINAL_REQUIREMENTS = 4160,
        AGENT_CAPABILITIES = 4161,
        TERMINAL_CAPABILITIES = 4162,
        MATCHING_COMPONENT = 4163,
        MATCHING_COMPONENT_WEIGHTING = 4164,
        MATCHING_COMPONENT_VECTOR = 4165,
        MATCHING_WEIGHTING_VECTOR = 4166,
        FID_STREAM_MARKER = 4167,
        TRANSFEREE_AGENT_ID = 4168,
        TRANSFERING_AGENT_ID = 4169,
        PART_OF_TRANSFER_SEQUENCE = 4170,
        AGENT_SESSION_START_TIME = 4171,
        ATTRIBUTE_SET_ID = 4172,
        SET_OF_ATTRIBUTE_SET_IDS = 4173,
        SET_OF_REQUIREMENT_SET_IDS = 4174,
        REQUIREMENT_SET_ID = 4175,
        BIND_ID = 4176,
        ENTITY_INSTANCE = 4177,
        AGENTID_SET = 4178,
        CALLID_SET = 4179,
        MONITOR_TYPE = 4180,
        AGENT_IPC_TRANSFERER_ADDRESS = 4181,
        AGENT_SECONDARYPERSONID = 4182,
        AGENT_IPC_TRANSFEREE_ADDRESS = 4183,
        FID_REASON_CODE = 4184,
        AGENT_UNAVAILABLE_REASON_STRING = 4185,
        FID_CONTROLLER_AGENT = 4186,
        FID_MESSAGETOAGENT = 4187,
        FID_MESSAGETOAGENTTYPE = 4188,
        FID_MESSAGETOAGENTCONTENTTYPE = 4189,
        FID_ASSIST_STATUSCHANGE_TYPE = 4190,
        FID_ASSIST_STATUSCHANGE_REASON = 4191,
        FID_IS_MESSAGE_TO_SUPERVISOR = 4192,
        FID_IS_ANSWER_SCRIPT_RUN = 4193,
        FID_SECOND_INSTANCE_STATUS = 4194,
        FID_FORCE_AGENT_LOGOFF = 4195,
        FID_SECOND_INSTANCE_EXISTS = 4196,
        FID_AGENT_LOGON_TYPE = 4197,
        CM_AGENT_PARTITION = 4198,
        FID_AGENT_TIMEZONEID = 4199,
        FID_AGENT_TIMEZONE_OFFSET = 4200,
        FID_AGENT_INTERACTION_PROFILE_ID = 4201,
        FID_REASON_CODE_TIME = 4202,
        FID_AGENT_AVAILABLE_TIME = 4203,
        FID_AGENT_RELOGIN_CMS_STARTED = 4204,
        FID_AGENT_LOGOFF_TIME = 4205,
        /// <summary>
        /// 4206 ends this run. Values 4207 to 32766 have no member.
        /// </summary>
        FID_AGENT_LOGON_TIME = 4206,
        /// <summary>
        /// 32767 is short.MaxValue. Every member listed from FID_CALLID down to FID_TEST_CALLINFO
        /// is 32768 (0x8000) or more, so an unchecked cast of those to short gives a negative
        /// number; 32768 becomes -32768. All of them stay below 65536 and fit in a ushort.
        /// </summary>
        FID_ORIGINATING_CALLID = 32767,
        /// <summary>
        /// The alias CallId near the end equals this value, 32768, and CallSetId equals
        /// FID_CALLSETID, 32769.
        /// </summary>
        FID_CALLID = 32768,
        FID_CALLSETID = 32769,
        FID_CALLPRIORITY = 32770,
        FID_TIMEINSYSTEM = 32771,
        FID_CALLERADDRESS = 32772,
        FID_HANGUPINITIATORADDRESS = 32773,
        /// <summary>
        /// FID_LOG_DATA is a reserved word in this VC 6.0 environment
        /// </summary>
        FID_LOGDATA = 32774,
        FID_WRAPUPCODE = 32775,
        FID_NUMBEROFHANDLINGAGENTS = 32776,
        FID_CALLREQUEST = 32777,
        FID_MEDIASTREAM = 32778,
        FID_RESPONSE = 32779,
        FID_AGENTADDRESS = 32780,
        FID_CSADDRESS = 32781,
        FID_LISTENONLY = 32782,
        FID_TIMESTAMP = 32783,
        FID_CALLDATA = 32784,
        FID_MEDIASTREAMTYPE = 32785,
        FID_MEDIASTREAMISRECORDED = 32786,
        FID_CALLREQUESTDESCRPTION = 32787,
        FID_CALLREQUESTANNOTATION = 32788,
        FID_SKILL = 32789,
        FID_SKILLID = 32790,
        FID_SKILLTYPE = 32791,
        FID_SKILLNAME = 32792,
        FID_SKILLLEVEL = 32793,
        FID_MAXSKILLLEVEL = 32794,
        FID_MINSKILLLEVEL = 32795,
        FID_SKILLCONDITION = 32796,
        FID_EXISTENCESKILL = 32797,
        FID_MEASURABLESKILL = 32798,
        FID_BAD_MESSAGE = 32799,
        FID_ERROR_MESSAGE_ORIGINATOR = 32800,
        FID_ERROR_MESSAGE_TEXT = 32801,
        FID_CallArrivalTime = 32802,
        FID_CallCompletionTime = 32803,
        FID_AgentGroupWaitTime = 32804,
        FID_CallSetWaitTime = 32805,
        FID_ExpectedWaitTime = 32806,
        FID_ActualWaitTime = 32807,
        FID_DuplicateCall = 32808,
        FID_CALLPICKUPTIME = 32809,
        FID_MEDIASPECIFICCALLDATA = 32810,
        /// <summary>
        /// The STATCOUNTER members take eight consecutive values, 32811 to 32818, and the run ends
        /// with FID_STATCOUNTER_STOP. The run from FID_ORIGINATING_CALLID to
        /// FID_MAX_RESCHEDULE_COUNTER (32767 to 32918) has no gap.
        /// </summary>
        FID_STATCOUNTER_VALUE = 32811,
        FID_STATCOUNTER_MIN_VALUE = 32812,
        FID_STATCOUNTER_MAX_VALUE = 32813,
        FID_STATCOUNTER_MIN_VALUE_SINCE_PUBLISHED = 32814,
        FID_STATCOUNTER_MAX_VALUE_SINCE_PUBLISHED = 32815,
        FID_STATCOUNTER_RUNNING_COUNT = 32816,
        FID_STATCOUNTER_RUNNING_SUM_OF_SQUARES = 32817,
        FID_STATCOUNTER_STOP = 32818,
        FID_CALLSTATEID = 32819,
        FID_CALLSTATETIMEOUT = 32820,
        FID_CALLSETNAME = 32821,
        FID_ARRIVAL_TIME_BIAS = 32822,
        FID_INQUEUETIMEOUT = 32823,
        FID_CALLACCEPTANCETIME = 32824,
        FID_STATEBEGINTIME = 32825,
        FID_WHISPERTOAGENTGLOBALID = 32826,
        FID_CALLER_NAME = 32827,
        FID_CALLER_URL = 32828,
        FID_CALLER_MESSAGE = 32829,
        FID_CALLER_OPTIONAL_PARAMETER = 32830,
        FID_CALLER_OPTIONAL_VALUE = 32831,
        FID_CALLER_ANI = 32832,
        FID_CALLER_DNIS = 32833,
        FID_CALLER_CALLERID = 32834,
        FID_CALLER_IVR_DIGITS = 32835,
        FID_CALLER_DISCONNECT_CODE = 32836,
        FID_IVR_DISCONNECT_REASON = 32837,
        FID_CONNECTIONSERVERID = 32838,
        FID_TRUNKID = 32839,
        FID_EVENTID = 32840,
        FID_AISERVERID = 32841,
        FID_CALLER_LANGUAGE_ID = 32842,
        FID_CALLER_IPADDRESS = 32843,
	    FID_WRAPUPTIMEOUT					= 32844	,
	    FID_DISABLEWRAPUPTIMEOUT			= 32845	,
        FID_AGENTTOAGENTTIMEOUT = 32846,
        FID_AGENT_CALL_COUNT = 32847,
        FID_AISADDRESS = 32848,
        FID_ISINCOMINGCALL = 32849,
        FID_CONNECTIONREQUEST_ID = 32850,
        FID_TENANT_ID = 32851,
        FID_ACCOUNT_ID = 32852,
        FID_CALLREFERENCE = 32853,
	    FID_PASSWORD						= 32854 	,
	    FID_DOMAINNAME						= 32855  	,
	    FID_SERVICE_NAME					= 32856 	,
	    FID_MMS_ID							= 32857 	,
	    FID_MESSAGE_URL						= 32858 	,
	    FID_EXCHANGE_MESSAGE_ID				= 32859 	,
	    FID_EXCHANGE_MESSAGE_STORE_ID		= 32860 	,
	    FID_EMAILADDRESSFROM				= 32861 	,
	    FID_EMAILADDRESSTO					= 32862 	,
	    FID_OUTDIALING_PROGRESS				= 32863 	,
	    FID_MMS_ADDRESS						= 32864 	,
	    FID_MMS_MAILSERVER					= 32865 	,
	    FID_MMS_MAILBOX						= 32866 	,
	    FID_MMS_MAILMSGID					= 32867 	,
	    FID_TRANSFER_FAILED_REASON			= 32868 	,
	    FID_NEW_PASSWORD					= 32869 	,
	    FID_SOURCE_AGENT_GLOBAL_ID			= 32870	    ,
	    FID_CALLTOAGENT						= 32871	    ,
	    FID_STREAMID						= 32872	    ,
	    FID_TENANT_NAME						= 32873     ,
	    FID_ACCOUNT_NAME					= 32874     ,
	    FID_LOG_DESTINATION_DS				= 32875     ,
	    FID_CALL_DIRECTION_TYPE				= 32876     ,
	    FID_OUTDIALING_ADDRESS_TYPE			= 32877     ,
	    FID_OUTDIALING_ADDRESS				= 32878     ,
	    FID_CALL_REFUSAL_REASON				= 32879 	,
        FID_SRC_AGENT_ID = 32880,
        FID_SRC_AGENT_GLOBAL_ID = 32881,
        FID_SRC_AGENT_FIRST_NAME = 32882,
        FID_SRC_AGENT_LAST_NAME = 32883,
        FID_DST_AGENT_ID = 32884,
        FID_DST_AGENT_GLOBAL_ID = 32885,
        FID_DST_AGENT_FIRST_NAME = 32886,
        FID_DST_AGENT_LAST_NAME = 32887,
        FID_TIME_IN_IVR = 32888,
        FID_WRAPUPCODE_NAME = 32889,
        FID_INTERACTIVITYMODETYPE = 32890,
        FID_RESCHEDULE_COUNTER = 32891,
        FID_CallbackTime = 32892,
        FID_STARTTIME = 32893,
        FID_IMMEDIATE_DIALING = 32894,
        FID_FOLDER_ID = 32895,
        FID_FOLDER_NAME = 32896,
        FID_ORIGINAL_NAME = 32897,
        FID_MAIL_STATE = 32898,
        FID_MAIL_TYPE = 32899,
        FID_EMAIL_SUBJECT = 32900,
        FID_MAIL_BODY = 32901,
        FID_EMAILADDRESSCC = 32902,
        FID_EMAILADDRESSBCC = 32903,
        FID_IS_VOICEMAIL = 32904,
        FID_IS_STORE_VOICEMAIL_TO_DB = 32905,
        FID_CALLBACK_WITH_ATTACHMENT = 32906,
        FID_FOLDER_TO_STORE_VOICEMAIL = 32907,
        FID_VOICEMAIL_COUNTER = 32908,
        FID_IS_PERSONAL_VOICEMAIL = 32909,
        FID_VM_GREETING_RECORDING_FILE_NAME = 32910,
        FID_DST_AGENT_NAME = 32911,
        FID_RECORDING_EXTENSION = 32912,
        FID_IS_CALLER_ID_PHONE_ANI_ENFORCED = 32913,
        FID_TRUNK_GROUP = 32914,
        FID_TRUNK_CONTEXT = 32915,
        FID_SRC_AGENT_NAME = 32916,
        FID_SRC_AIS_ID = 32917,
        /// <summary>
        /// 32918 closes the run that began at 32767. Values 32919 to 33023 have no member.
        /// </summary>
        FID_MAX_RESCHEDULE_COUNTER = 32918,
        /// <summary>
        /// 33024 is 0x8100. The RT members after it take 33025 to 33032, and 33033 to 33039 have no
        /// member.
        /// </summary>
        FID_STAT_REPORT_TYPE = 33024,
        FID_STAT_RT_GENERAL = 33025,
        FID_STAT_RT_CLOSEST = 33026,
        FID_STAT_RT_NEWEST = 33027,
        FID_STAT_RT_GETSTATSERVERIMAGE = 33028,
        FID_STAT_RT_SETSTATSERVERIMAGE = 33029,
        FID_STAT_RT_STATSERVERSTARTTIME = 33030,
        FID_STAT_RT_GETAGENTSTAT = 33031,
        FID_STAT_RT_SETAGENTSTAT = 33032,
        /// <summary>
        /// The name asks for new members above this line, but the members that follow it carry
        /// larger values (33041 to 33043). Its value, 33040, therefore does not bound this run from
        /// above.
        /// </summary>
        FID_STAT_RT_PUT_NEXT_ONE_ABOVE_HERE = 33040,
        FID_STAT_RT_GETAGENTSCOUNT = 33041,
        /// <summary>
        /// These two take 33042 and 33043 and continue the numbering after the marker, even though
        /// their names lack the STAT_RT prefix.
        /// </summary>
        FID_CALLCREATIONTIME				= 33042    ,
        FID_ISAUTOMATICWRAPUPREQUIRED		= 33043,
        /// <summary>
        /// 33280 is 0x8200. From here to FID_RECORDING_NOTIFY_STATUS the values run from 33280 to
        /// 33314 with no gap.
        /// </summary>
        FID_STAT = 33280,
        FID_STAT_NUMBER_OF_CALL_TRANSFER_BOUNCE_BACKS = 33281,
        FID_STAT_NUMBER_OF_CALLS_ABANDONED = 33282,
        FID_STAT_NUMBER_OF_CALLS_ABANDONED_AND_NOT_QUEUED = 33283,
        FID_STAT_NUMBER_OF_CALLS_ACCEPTED_AND_ROUTED = 33284,
        FID_STAT_NUMBER_OF_CALLS_ACCEPTED_AND_TERMINATED_WITHOUT_ROUTING = 33285,
        FID_STAT_NUMBER_OF_CALLS_DIALED_OUT = 33286,
        FID_STAT_NUMBER_OF_CALLS_HANDLED = 33287,
        FID_STAT_NUMBER_OF_CALLS_OFFERED = 33288,
        FID_STAT_NUMBER_OF_CALLS_PARKED = 33289,
        FID_STAT_NUMBER_OF_CALLS_QUEUED = 33290,
        FID_STAT_NUMBER_OF_CALLS_TRANSFERRED_IN = 33291,
        FID_STAT_NUMBER_OF_CALLS_TRANSFERRED_OUT = 33292,
        FID_STAT_NUMBER_OF_INBOUND_CALLS = 33293,
        FID_STAT_NUMBER_OF_OUTBOUND_CALLS_PLACED = 33294,
        FID_STAT_SIZE_QUEUE = 33295,
        FID_STAT_TIME_HANDLING = 33296,
        FID_STAT_TIME_IN_QUEUE = 33297,
        FID_STAT_TIME_OUTBOUND_CALL = 33298,
        FID_STAT_TIME_SPEED_TO_ANSWER = 33299,
        FID_STAT_TIME_TALK = 33300,
        FID_STAT_TIME_WAIT = 33301,
        FID_STAT_TIME_WRAP_UP = 33302,
        FID_STAT_SERVICE_LEVEL = 33303,
        FID_STAT_LONGEST_WAIT = 33304,
        FID_STAT_AGENT_STATE = 33305,
        FID_STAT_TARGET_QUALITY_OF_SERVICE = 33306,
        FID_STAT_TCS_LINE_STATE = 33307,
        FID_STAT_TCS_LINE_ACTION = 33308,
        FID_STAT_PUBLISH_ACCUMULATED = 33309,
        FID_STAT_TCS_LINE_TYPE = 33310,
        FID_STAT_NUMBER_OF_CALLS_WAITING = 33311,
        FID_STAT_CALL_DURATION = 33312,
        FID_STAT_AGENTS_PER_TENANT = 33313,
        FID_RECORDING_NOTIFY_STATUS = 33314,
        /// <summary>
        /// Values 33315 to 33326 have no member, so this marker at 33327 leaves room for twelve
        /// codes above 33314 before it is reached.
        /// </summary>
        FID_STAT_PUT_NEXT_ONE_ABOVE_HERE = 33327,
        /// <summary>
        /// 33536 is 0x8300. From here to FID_AGENTSTATE_TIME_IN_PREVIOUS the values run from 33536
        /// to 33554 with no gap, including AGENT_ORDERING_TIME_BIAS at 33545.
        /// </summary>
        FID_AGENTSTATE_TIMESTAMP   = 33536,
        FID_AGENTSTATE_AGENT_ID    = 33537,
        FID_AGENTSTATE_AGENT_NAME  = 33538,
        FID_AGENTSTATE_LOCAL_ID    = 33539,
        FID_AGENTSTATE_STATE       = 33540,
        FID_AGENTSTATE_GROUP_ID    = 33541,
        FID_AGENTSTATE_GROUP_NAME  = 33542,
	    FID_AGENTSTATE_UNAVAILABLE_STATE	= 33543,
	    FID_AGENTSTATE_STOP					= 33544	,
	    AGENT_ORDERING_TIME_BIAS				= 33545	,
        FID_AGENTSTATE_CALL_ID = 33546,
        FID_AGENTSTATE_TEAM_ID	= 33547,
        FID_AGENTSTATE_TEAM_NAME = 33548,
        FID_AGENTSTATE_ROLES = 33549,
        FID_AGENTSTATE_MEDIA_TYPE = 33550,
        FID_AGENTSTATE_CONNECTION_SERVER_ADDRESS = 33551,
        /// <summary>
        /// Like the STAT_RT marker, this one is followed by members with larger values (33553 and
        /// 33554), so 33552 is not the highest value in the run.
        /// </summary>
        FID_AGENTSTATE_PUT_NEXT_ONE_ABOVE_HERE = 33552,
        FID_AGENTSTATE_PREVIOUS = 33553,
	    FID_AGENTSTATE_TIME_IN_PREVIOUS			= 33554,
	    /// <summary>
	    /// These three take 34045 to 34047, just below 34048 (0x8500). Values 33555 to 34044 have
	    /// no member.
	    /// </summary>
	    FID_EMBEDDED_AGENT_STATE_MSG		=34045,
        FID_EMBEDDED_STAT_COUNTER_MSG		=34046,
	    FID_STATISTIC						= 34047,
	    /// <summary>
	    /// FID_STATID_LAST and FID_STATISTIC are the same value, 34047, so an inclusive test such
	    /// as value &lt;= FID_STATID_LAST admits FID_STATISTIC as well.
	    /// </summary>
	    FID_STATID_LAST						= 34047	,
	    /// <summary>
	    /// 34048 is 0x8500. The STATS_ENTITY members take 34048 to 34056, the time-window members
	    /// take 34057 to 34059, and the marker follows at 34060.
	    /// </summary>
	    FID_STATS_ENTITY_AGENT				= 34048,
	    FID_STATS_ENTITY_CALLER	  			= 34049,
	    FID_STATS_ENTITY_CALL     			= 34050,
	    FID_STATS_ENTITY_CALL_MATCHER 		= 34051,
	    FID_STATS_ENTITY_CS       			= 34052,
	    FID_STATS_ENTITY_CCS      			= 34053,
	    FID_STATS_ENTITY_TCS      			= 34054,
	    FID_STATS_ENTITY_CONFIGURATION_MANAGER = 34055,
	    FID_STATS_ENTITY_CALL_SET       	= 34056,
	    FID_TIME_FROM						= 34057,
	    FID_TIME_TO							= 34058,
	    FID_LASTX_SECONDS					= 34059,
	    /// <summary>
	    /// Values 34061 to 34300 have no member.
	    /// </summary>
	    FID_STATS_PUT_NEXT_ONE_ABOVE_HERE	= 34060,
	    /// <summary>
	    /// FID_SOURCE, FID_COMPONENT and FID_ENTITY take 34301 to 34303.
	    /// FID_STATS_COMPONENT_ENTITY_LAST repeats 34303, so an inclusive test against it admits
	    /// FID_ENTITY.
	    /// </summary>
	    FID_SOURCE				  	  		= 34301,
	    FID_COMPONENT			  	  		= 34302,
	    FID_ENTITY				  	  		= 34303,
	    FID_STATS_COMPONENT_ENTITY_LAST	  	= 34303,
	    /// <summary>
	    /// 34304 is 0x8600. From here to FID_EXTENDED_PARAMS the values run from 34304 to 34348
	    /// with no gap.
	    /// </summary>
	    FID_CONFIGRECORD		  	  		= 34304,
	    FID_CONFIGFIELDNAME		  	  		= 34305,
	    FID_CONFIGID			  	  		= 34306,
	    FID_SEPARATOR			  	  		= 34307,
	    FID_ISDEEPCOPY			  	  		= 34308,
	    FID_CONFIGCHANGETYPE	  	  		= 34309,
	    /// <summary>
	    /// The DBERRORINFO members take thirteen consecutive values, 34310 to 34322.
	    /// </summary>
	    FID_DBERRORINFO_HRESULT		  		= 34310,
	    FID_DBERRORINFO_DESCRIPTION	  		= 34311,
	    FID_DBERRORINFO_SOURCE		  		= 34312,
	    FID_DBERRORINFO_HRERROR		  		= 34313,
	    FID_DBERRORINFO_DWMINOR		  		= 34314,
	    FID_DBERRORINFO_CLSID		  		= 34315,
	    FID_DBERRORINFO_IID			  		= 34316,
	    FID_DBERRORINFO_DISPID		  		= 34317,
	    FID_DBERRORINFO_HELPCONTEXT 		= 34318,
	    FID_DBERRORINFO_HELPFILE	  		= 34319,
	    FID_DBERRORINFO_GUID		  		= 34320,
	    FID_DBERRORINFO_SQLERRORINFO		= 34321,
	    FID_DBERRORINFO_SQLNATIVEERROR		= 34322,
	    FID_DEEP_INITIALIZE 				= 34323,
	    FID_CLIENT_TERMINATED  				= 34324	,
	    FID_WITHOUTNOTIFICATION 			= 34325	,
	    FID_CONFIGQUERY   		  			= 34326,
	    FID_QUERY         		  			= 34327,
	    FID_QUERY_ATTRIBUTE       			= 34328,
	    FID_ATTRIBUTENAME       			= 34329,
	    FID_ATTRIBUTESIZE       			= 34330,
	    FID_ATTRIBUTENULL       			= 34331,
	    FID_IDENTITY       		  			= 34332,
	    FID_NOTIFICATION_ID  	  			= 34333,
	    FID_INITIALIZATION_DEPTH  			= 34334,
	    FID_RELAY2AD       		  			= 34335,
	    FID_RELATION_ID        	  			= 34336,
	    FID_JOURNAL_ID       	  			= 34337,
	    FID_AUDITTRAIL_ENABLED  	  		= 34338,
	    FID_CLIENT_IP        	  			= 34339,
	    FID_CLIENT_HOST       		  		= 34340,
	    FID_CLIENT_INFO        		  		= 34341,
	    FID_CLIENT_TYPE      		  		= 34342,
	    FID_ATTRIBUTE_VALUE      			= 34343,
	    FID_ATTRIBUTE_OLDVALUE      		= 34344,
	    FID_ATTRIBUTE_TYPE      			= 34345,
	    FID_STATEMENT_ID         			= 34346,
	    FID_ATTRIBUTE_NAME         			= 34347,
	    FID_EXTENDED_PARAMS         		= 34348,
	    /// <summary>
	    /// Values 34349 to 34384 have no member. The result and hash members take 34385 to 34392.
	    /// </summary>
	    FID_RESULT_TABLE         			= 34385,
	    FID_RESULT_MESSAGE         			= 34386,
	    FID_DATA_STRUCTURE    		  		= 34387,
	    FID_DATA_RELATIONS   		  		= 34388,
	    FID_DB_STRUCTURE         			= 34389,
	    FID_HASH_DATASTRUCTURE  			= 34390,
	    FID_HASH_DATARELATIONS  			= 34391,
	    FID_HASH_DBSTRUCTURE   				= 34392,
	    /// <summary>
	    /// The license members start at 34400, after 34393 to 34399, which have no member, and run
	    /// to 34412 with no gap.
	    /// </summary>
	    FID_LICENSE_ID         				= 34400,
	    FID_LICENSE_TYPE         			= 34401,
	    FID_LICENSE_ACTION         			= 34402,
	    FID_LICENSE_ALLOWED_USAGE      		= 34403,
	    FID_LICENSE_CREATION_TIME      		= 34404,
	    FID_LICENSE_BEGINNING_USAGE      	= 34405,
	    FID_LICENSE_END_USAGE    			= 34406,
	    FID_LICENSE_SYSTEM_LIMIT      		= 34407,
	    FID_ENFORCEMENT_TYPE       			= 34408,
	    FID_LICENSE_STATUS   	 			= 34409,
	    FID_LICENSE_OVERTIME  	 			= 34410,
	    FID_LICENSE_USAGE  		 			= 34411,
	    FID_LICENSE_VIOLATION_TIME   		= 34412,
	    /// <summary>
	    /// 34413 has no member. This member and the two after it take 34414 to 34416.
	    /// </summary>
	    FID_LICENSE_CONTROL_TYPE 			= 34414,
	    FID_LICENSE_CURRENT_TENANT_USAGE	= 34415,
	    FID_LICENSE_CURRENT_SYSTEM_USAGE	= 34416,
	    /// <summary>
	    /// 34432 stands alone. Values 34417 to 34431 and 34433 to 34557 have no member.
	    /// </summary>
	    FID_SKIP_SUBSCRIPTION 	 			= 34432,
	    /// <summary>
	    /// These two take 34558 and 34559, just below 34560 (0x8700).
	    /// </summary>
	    FID_APPLICATION_TYPE  				= 34558,
	    FID_CLIENT_ID 						= 34559 	,
	    /// <summary>
	    /// 34560 is 0x8700. From here to FID_IS_COLD_TRANSFER the values run from 34560 to 34600
	    /// with no gap. The aliases IPC_MSG_RELAYADDR and CallOutMediaType near the end equal
	    /// FID_SENDERADDRESS (34561) and FID_CALLOUT_TYPE (34583).
	    /// </summary>
	    FID_CHATDATA 		 				= 34560,
	    FID_SENDERADDRESS 	 				= 34561,
	    FID_PRIMARYCSADDRESS       			= 34562,
	    FID_CALLERMEDIAADDRESS     			= 34563,
	    FID_AGENT_H323_IP_ADDRESS     		= 34564,
	    FID_CALLSTATENAME      				= 34565,
	    FID_ISFINALMESSAGE     				= 34566,
	    FID_MESSAGECREATIONTIME    			= 34567,
	    FID_WRAPUPDATA    		 			= 34568,
	    FID_PUTONHOLD    					= 34569,
	    FID_SENDRECEIVETIME  				= 34570,
	    FID_CALLOUT_MEDIA_ADDRESS  			= 34571,
	    FID_ISTRANSFER      				= 34572,
	    FID_AGENT_NAME           			= 34573,
	    FID_GROUP_NAME          			= 34574,
	    FID_CHATTYPE      	 				= 34575,
	    FID_MONITOR     					= 34576,
		FID_TCSIPLINKADDRESS				= 34577,//IP of TCS on one of the IPLink addressed through which call is being made
	    FID_HANGUPREASON  					= 34578,
		FID_EMBEDDED_CHATHISTORY				= 34579,
		FID_CANCELTRANSFER					= 34580,
		FID_COMPATIBLE_CALLID 				= 34581,
		FID_NO_REMOVE_MONITOR				= 34582,
		FID_CALLOUT_TYPE					= 34583,
		FID_CALLOUT_ADDRESS					= 34584,
		FID_ISCIRCUITSWITCHED				= 34585,
		FID_ISPHONEONLY						= 34586,
		FID_CALL_CONTROL_COMMAND			= 34587,//IsMute or IsOffHook
        FID_CALLOUT_MEDIA_SOURCE_ADDRESS    = 34588,
        FID_AGENT_CONFIGURED_MEDIA_DELIVERY_ADDRESS = 34589,
        FID_ISTERMINATE_CALL                = 34590,
        FID_DISCONNECT_MEDIA_ONLY           = 34591,
        FID_FORCE_LATE_MEDIA				= 34592,
        /// <summary>
        /// FID_ISKCO (34593) and IS_KCO (97) are different values, so a check written against one
        /// name does not match a field tagged with the other.
        /// </summary>
        FID_ISKCO = 34593,
        FID_ISTYPING = 34594,
        FID_GROUP_ID = 34595,
        FID_CHAT_TYPING_STATUS = 34596,
        FID_CHAT_FIRE_EVENT_NAME = 34597,
        FID_PROFILE_ID = 34598,
        FID_CHAT_IS_SUPERVISOR = 34599,
        FID_IS_COLD_TRANSFER = 34600,
        /// <summary>
        /// 34816 (0x8800) and FID_VIRTUAL_CALLCENTER_ID at 35072 (0x8900) are each the only member
        /// in their range.
        /// </summary>
        FID_MESSAGEMONITOR_INDEX			= 34816,
        FID_VIRTUAL_CALLCENTER_ID = 35072,
	    /// <summary>
	    /// 35328 is 0x8A00. The six APPLICATION members take 35328 to 35333.
	    /// </summary>
	    IPC_APPLICATION_SERVERNAME 			= 35328,
	    IPC_APPLICATION_INSTANCE 			= 35329,
	    IPC_APPLICATION_IPADDRESS 			= 35330,
	    IPC_APPLICATION_IPPORT 				= 35331,
	    IPC_APPLICATION_ACTIVE 				= 35332,
	    IPC_APPLICATION_STATUS 				= 35333,
		/// <summary>
		/// 35584 is 0x8B00. From here to FID_AGENT_IS_PENDING_UNAVAILABLE the values run from 35584
		/// to 35605, and 35606 to 35615 have no member.
		/// </summary>
		FID_AUTHENTICATION_INFO 			= 35584,
	    FID_AGENT_LAST_NAME 	            = 35585,
	    FID_AGENT_FIRST_NAME 	            = 35586,
		FID_COUNTRYCODE						= 35587,
		FID_AREACODE						= 35588,
		FID_PING_INTERVAL					= 35589,
   	    FID_BRIDGE_COMPLETED_TIME			= 35590,
		FID_AVAILABLE_ROUTING_MODE			= 35591,
		FID_UNAVAILABLE_ROUTING_MODE		= 35592,
		FID_LOGGED_OFF_ROUTING_MODE		= 35593,
		FID_BUSY_ROUTING_MODE				= 35594,
		FID_LOAD_LEVEL						= 35595,
		FID_AGENT_CONCURRENT_CALLS			= 35596,
		FID_CHAT_MEDIA_LOAD					= 35597,
		FID_ACCURATE_LOAD_LEVEL				= 35598,
		FID_RESET_TIME_IN_STAGE				= 35599,
		FID_AGENT_IN_CALL_STATE				= 35600,
		FID_COUNTER_TYPE					= 35601,
		FID_AGENT_IN_CALL_TIME_IN_STATE		= 35602,
		FID_AGENT_LONGEST_DURATION_CALL		= 35603,
		FID_AGENT_FULL_NAME					= 35604,
		FID_AGENT_IS_PENDING_UNAVAILABLE	= 35605,
		/* NOTE: may not be sequential because we need to maintain backward compatibility. New message fids will be added which correspond to older message file name */
		FID_SAML_LOGIN						= 35616,
		FID_SAML_TENANT_FINGERPRINT			= 35617,
		/// <summary>
		/// 35618 ends the three-member run that starts at 35616. Values 35619 to 35663 have no
		/// member.
		/// </summary>
		FID_AIS_LOGON_STATE					= 35618,

		/// <summary>
		/// These members take 35664 to 35677 with no gap.
		/// </summary>
		FID_SESSION_ID						= 35664,
		FID_IPADDRESS_ID					= 35665,
		FID_FILENAME_ID						= 35666,
		FID_RECORDMAXTIME_ID				= 35667,
		FID_RTPIPADDRESS_ID					= 35668,
		FID_RTPPORT_ID						= 35669,
		FID_RTPCODEC_ID						= 35670,
		FID_RTPFREQUENCY_ID					= 35671,
		FID_RECORDSILENCE_ID				= 35672,
		FID_RECORD_BEEPTYPE					= 35673,
		FID_RECORDEDSAMPLES					= 35674 ,
		FID_RTP_CONNECTION_ADDRESS			= 35675 ,
		FID_RTP_CONNECTION_PORT				= 35676 ,
		FID_RTP_STORAGE_FOLDER				= 35677 ,

		/// <summary>
		/// 40960 is 0xA000. Values 35678 to 40959 have no member, and the three AIS members take
		/// 40960 to 40962.
		/// </summary>
		FID_AIS_SENDER_AGENT_ADDRESS				=	40960,
		FID_AIS_DESTINATION_AGENT_ADDRESS			=	40961,
		FID_AIS_CALL_REQUEUE						=	40962,
		/// <summary>
		/// 41216 is 0xA100. The ACOM members run from 41216 to 41233 with no gap.
		/// </summary>
		FID_ACOM_InternalMessage					=	41216,
		FID_ACOM_MessageToNotExistingObject			=	41217,
		FID_ACOM_LS_fLoginByDefault					=	41218,
		FID_ACOM_ReleasedReason						=	41219,
		FID_ACOM_LoggedOutReason					=	41220,
		FID_ACOM_LSId								=	41221,
		FID_ACOM_SendFault							=	41222,
		FID_ACOM_Hidden								=	41223,
		FID_ACOM_ObjId								=	41224,
		FID_ACOM_CollaborationServerIPAddress		=	41225,
		FID_ACOM_LedBrowserLastNavigatedURL			=	41226,
		FID_ACOM_CallWasEscalated					=	41227,
		FID_ACOM_OriginatingCallID					=	41228,
		FID_ACOM_CallType							=	41229,
		FID_ACOM_Error								=	41230,
        FID_ACOM_INT64Data = 41231,
        FID_ACOM_ObjectState = 41232,
        FID_ACOM_Target_ObjId = 41233,
        /// <summary>
        /// 41472 is 0xA200. This run goes from 41472 to 41482, and 41483 has no member.
        /// </summary>
        FID_STAT_CallsInWrapUp						=	41472,
		FID_STAT_AGENT_FULL_NAME					=	41473,
		FID_STAT_MaximumNumberOfCalls				=	41474,
		FID_STAT_QUEUES_PASSED						=	41475,
		FID_STAT_TIME_IN_CALLCENTER					=	41476,
		FID_STAT_PORT								=	41477,
		FID_STAT_IPADDRESS							=	41478,
		FID_STAT_APPTYPE							=	41479,
		FID_STAT_EVENT								=	41480,
		FID_STAT_STATE								=	41481,
		FID_STAT_SERVERID							=	41482,
		/// <summary>
		/// Numbering resumes at 41484 and runs to 41489.
		/// </summary>
		FID_SIGNALING_IPADDRESS						=	41484,
		FID_ALTERNATE_H323_ADDRESS					=   41485,
		FID_ALTERNATE_SIP_ADDRESS					=   41486,
		FID_SIGNALING_SIP_ADDRESS					=   41487,
		FID_IS_DIRECT_RTP							=   41488,
		FID_SRTP_GATEWAY_SIPADDRESS					=	41489,

		/// <summary>
		/// 41728 is 0xA300, and the two GS members take 41728 and 41729.
		/// </summary>
		FID_GS_SERVERTYPE							=	41728,
		FID_GS_SERVERID								=	41729,

		/// <summary>
		/// 41984 is 0xA400. From here to FID_USE_SBC_AS_PROXY no value between 41984 and 42039 is
		/// left free, so a new code must go above 42039 or elsewhere.
		/// </summary>
		FID_RTP_RTPLocalPort						=	41984,
		FID_RTP_RTPRemotePort						=	41985,
		FID_RTP_RTPLocalAddress						=	41986,
		FID_RTP_RTPRemoteAddress					=	41987,
		FID_RTP_RTCPLocalPort						=	41988,
		FID_RTP_RTCPRemotePort						=	41989,
		FID_RTP_RTCPLocalAddress					=	41990,
		FID_RTP_RTCPRemoteAddress					=	41991,
		FID_RTP_ConnectionID						=	41992,
		FID_RTP_ConnectionCommand					=	41993,
		FID_RTP_ConnectionIDEx						=	41994,
		FID_RTP_ReachableIPAddress					=	41995,
		FID_RTP_RADErrorCode						=	41996,
		FID_RTP_WINErrorCode						=	41997,
		FID_RTP_ErrorDescription					=	41998,

		/// <summary>
		/// This member follows FID_RTP_ErrorDescription (41998) directly, so the RTP-prefixed
		/// members cannot grow past 41998 without renumbering.
		/// </summary>
		FID_TRUNKGROUPID							=	41999,
		FID_OPERATIONALSTATUS						=	42000,
		FID_DTMF_MODE								=	42001,
		FID_DTMF_PAYLOADTYPE						=	42002,
		FID_DTMFEVENT								=	42003,
		FID_ANSM_MODE								=	42004,
		FID_ANSM_NOISETIME							=	42005,
		FID_ANSM_SILENCETIME						=	42006,
		FID_ANSM_ACTUALTIMESPENT					=	42007,
		FID_ANSM_DETECTIONTIME						=	42008,
		FID_CONFERENCE_ID							=	42009,
		FID_PARTICIPANT_ID 							=	42010,
		FID_SPEAKER_PRIORITY_ID						=	42011,
		FID_START_OF_PARTICIPANTS_COLLECTION		=	42012,
		FID_START_OF_LISTENERS_COLLECTION			=	42013,
		FID_GENERATE_CNG_PACKET_TO_ENDPOINT			=	42014,
		FID_ENDPOINT_DOESNT_SEND_SID				=	42015,
		FID_ENDPOINT_HAS_LATENCY_PROBLEM			=	42016,
		FID_DTMF_DURATION							=	42017,
		FID_ANSM_ISLIVEPERSON						=	42018,
		FID_START_TIME								=	42019,
		FID_END_TIME								=	42020,
		FID_PARTICIPANT_TYPE						=	42021,
		FID_PARTICIPANT_OP							=	42022,	
		FID_USE_TCP_RTP								=	42023,
		FID_CONNECTION_COOKIE						=	42024,
		FID_RTP_RTPRemoteTunnelPort					=	42025,
		FID_RTP_RTCPRemoteTunnelPort				=	42026,
		FID_RTP_TCP_REMOTE_PORT						=	42027,
		FID_CONF_PARTICIPANT						=	42028,
		FID_ISCONFERENCE							=	42029,
		FID_RTP_USEIPRESOLUTION						=	42030,
		FID_SIP_H323_CALLID							=	42031,
		FID_PLAY_URL								=	42032,
		FID_PLAY_START_TIME							=	42033,
		FID_PLAY_END_TIME							=	42034,
		FID_RTP_SessionType							=	42035,
		FID_RTP_CALLIDEX							=	42036,
		FID_IS_TTS_CONF_BEFORE_ANSWER				=   42037,
		FID_IS_SECURE_AGENT							=   42037,
		FID_CA_CERTIFICATE_NAME						=   42038,
		FID_USE_SBC_AS_PROXY						=   42039,
		/// <summary>
		/// 44815 stands alone. Values 42040 to 44814 and 44816 to 45056 have no member.
		/// </summary>
		EXTENDED_ERROR_STATUS = 44815,   // 44815
        /// <summary>
        /// From here to FID_CAMPAIGN_STOPPING the values run from 45057 to 45090 with no gap.
        /// </summary>
        FID_RECORDING_SEGMENT_ID = 45057,   // 45057
        FID_RECORDING_SEGMENT_STATUS = 45058,   // 45058
        FID_RECORDING_SEGMENT_DESCRIPTION = 45059,   // 45059
        FID_RECORDING_SEGMENT_START_TIME = 45060,   // 45060
        FID_RECORDING_SEGMENT_STOP_TIME = 45061,   // 45061
        FID_CS_CALL_TERMINATED_TIME = 45062,   // 45062
        FID_CALLID_STRING = 45063,   // 45063
        FID_CODEC_ID = 45064,   // 45064
        FID_FRAMERATE = 45065,   // 45065
        FID_CONNECT_RETRY_COUNT = 45066,   // 45066
        FID_CONNECT_FAILED = 45067,   // 45067
        FID_RECORDING = 45068,   // 45068
        FID_SELECTIVE_RECORDING = 45069,   // 45069
        FID_SHOW_RECORDING = 45070,   // 45070
        FID_DONEINIVR = 45071,   // 45071
        FID_HANDLED = 45072,   // 45072
        FID_ABANDONEDWHILEONHOLD = 45073,   // 45073
        FID_ON_HOLD_COUNTER = 45074,   // 45074
        FID_TRANSFER_COUNTER = 45075,   // 45075
        FID_RING_COUNTER = 45076,   // 45076
        FID_ON_HOLD_TIME = 45077,   // 45077
        FID_TALK_TIME = 45078,   // 45078
        FID_SERVICE_LEVEL = 45079,   // 45079
        FID_INQUEUE_TIME = 45080,   // 45080
        FID_ABANDONED_IN_QUEUE = 45081,   // 45081
        FID_OFFERD_TIME = 45082,   // 45082
        FID_ARRIVAL_MSG_TIME = 45083,   // 45083
        FID_IS_CALLOUT = 45084,   // 45084
        FID_ACTUAL_CALLID = 45085,   // 45085
        FID_CONFERENCELEG = 45086,   // 45086
        FID_SCREEN_RECORDING = 45087,   // 45087
        FID_TRANSFER_RECORDING = 45088,   // 45088
        FID_CONFERENCE_RECORDING = 45089,   // 45089
        FID_CAMPAIGN_STOPPING = 45090,   // 45090
        /// <summary>
        /// Values 45091 to 45103 have no member. These three take 45104 to 45106.
        /// </summary>
        FID_ITEM_DISCARDED = 45104,   // 45104
        FID_DISCARDED_REASON = 45105,   // 45105
        FID_ABANDONED_TIME = 45106,   // 45106
        /// <summary>
        /// 45311 sits one below 45312 (0xB100), where the CAMPAIGN members start. The run continues
        /// to 45332 with no gap.
        /// </summary>
        FID_PD_IVR_ENABLED = 45311,   // 45311
        FID_CAMPAIGN_MODE = 45312,   // 45312
        FID_CAMPAIGN_NAME = 45313,   // 45313
        FID_TRUNKS_NUMBER = 45314,   // 45314
        FID_PRIORITY_CODE = 45315,   // 45315
        FID_AGENT_DESCRIPTION = 45316,   // 45316
        FID_PDSID = 45317,   // 45317
        FID_CAMPAIGN_ID = 45318,   // 45318
        FID_CAMPAIGN_STATUS = 45319,   // 45319
        FID_DISPOSITION_CODE = 45320,   // 45320
        FID_AGENT_UNAVAILABLE_CODE = 45321,   // 45321
        FID_PREDICTIVE_CALL = 45322,   // 45322
        FID_DETECTION_TYPE = 45323,   // 45323
        FID_DETECTION_TIMEOUT = 45324,   // 45324
        FID_PD_AGENT_DISPOSITION = 45325,   // 45325
        FID_FORCE_AGENT_LOGON = 45326,   // 45326
        FID_TRANSACTION_IDENTIFIER = 45327,   // 45327
        FID_AGENT_IN_COMM_FAULT = 45328,   // 45328
        FID_DIALING_PLAN_ERROR = 45329,   // 45329
        FID_LOGGING_MESSAGE_ID = 45330,   // 45330
        FID_SUBSCRIBE_TO_ROUTING = 45331,   // 45331
        FID_SUBSCRIBE_TO_REPORTING = 45332,   // 45332
        /// <summary>
        /// 45333 has no member. The run picks up again at 45334 and continues to 45395.
        /// </summary>
        FID_BROADCASTING = 45334,   // 45334
        FID_CFM_NOTIFICATION_LIST = 45335,   // 45335
        FID_PDS_RING_TIMEOUT = 45336,   // 45336
        FID_AGENT_INITIATES_PDS_CALL = 45337,   // 45337
        FID_AGENT_INFO_UPDATE_REASON = 45338,   // 45338
        FID_TRANSFER_NOT_SUPPORTED = 45339,   // 45339
        FID_HOLD_NOT_SUPPORTED = 45340,   // 45340
        FID_PASSTHRU_RTP_TIMESTAMPS = 45341,   // 45341
        FID_SUBMIT_FOR_ROUTING = 45342,   // 45342
        FID_WAS_QUEUED = 45343,   // 45343
        FID_STATS_CALL_DIRECTION_TYPE = 45344,   // 45344
        FID_CALLER_OPTIONAL_PARAMETER_ID = 45345,   // 45345
        FID_AGENT_EXTENSION = 45346,   // 45346
        FID_PREVIOUS_CAMPAIGN_STATUS = 45347,    // 45347
        FID_MONITOREE_GLOBAL_ID = 45348,    // 45348
        FID_INDIRECT_LOGIN = 45349,    // 45349
        FID_CAMP_ON_MONITORING = 45350,    // 45350
        FID_DESTINATION_SERVER_ID = 45351,    // 45351
        FID_APPLICATION_NAME = 45352,    // 45352
        FID_APPLICATION_ID = 45353,    // 45353
        FID_CONTACT_ID = 45354,    // 45354
        FID_MEDIA_VCSINITIATED = 45355,    // 45355
        FID_MEDIA_PARTICIPANTTYPE = 45356,    // 45356
        FID_MEDIA_SETUPTIME = 45357,    // 45357
        FID_MEDIA_PROCEEDTIME = 45358,    // 45358
        FID_MEDIA_RINGBACKTIME = 45359,    // 45359
        FID_MEDIA_CONNECTEDTIME = 45360,    // 45360
        FID_MEDIA_DISCONNECTEDTIME = 45361,    // 45361
        FID_MEDIA_DISPOSITION_CODE = 45362,    // 45362
        FID_MEDIA_CALL_ID = 45363,    // 45363
        FID_COSMOCONNECTOR = 45364,    // 45364
        FID_DIRECTINWARDDIAL = 45365,    // 45365
        FID_IS_MUSICONHOLD = 45366,    // 45366
        FID_ROUTING_INFO = 45367,    // 45367
        FID_AGENT_CALL_STATE = 45368,    // 45368
        FID_ROUTING_PRIORITY = 45369,    // 45369
        FID_DEFER_AVAILABLE = 45370,    // 45370
        FID_EMAIL_URL = 45371,    // 45371
        FID_EMAIL_RESULT = 45372,    // 45372
        FID_EMAIL_PULL_ACTION = 45373,    // 45373
        FID_LOGGING_MESSAGE_SEND_COUNTER = 45374,    // 45374
        FID_DEFERRED = 45375,    // 45375
        FID_WRAPUPTIME = 45376,    // 45376
        FID_START_OF_CHANNEL_COLLECTION = 45377,    // 45377
        FID_MEDIA_CAPABILITY_NAME = 45378,    // 45378
        FID_MEDIA_CHANNEL_DIRECTION = 45379,    // 45379
        FID_MEDIA_CAPABILITY_TYPE = 45380,    // 45380
        FID_HANGUP_WITHOUT_CSCALL = 45381,    // 45381
        FID_PREVIEW_PDS_TIMEOUT = 45382,    // 45382
        FID_IS_CALL_REJECTED = 45383,    // 45383
        FID_IS_CALL_CONNECTED = 45384,    // 45384
        FID_IS_PREVIEW_CALL = 45385,    // 45385
        FID_MUSICWHILEWAITINGFORAGENT = 45386,    // 45386
        FID_RELEASE_PENDING_TIMEOUT = 45387,    // 45387
        FID_PREDICTIVE_AGENT = 45388,    // 45388
        FID_PREDICTIVE_DATA = 45389,    // 45389
        FID_REMOVE_FROM_CAMPAIGN = 45390,    // 45390
        FID_IS_CALL_DELETED = 45391,    // 45391
        FID_IS_TRANSFER_TO_SYSTEM = 45392,    // 45392
        FID_SCRIPT_NAME = 45393,    // 45393
        FID_BLOCK_NAME = 45394,    // 45394
        FID_BLOCK_PARAMETER = 45395,    // 45395
        /// <summary>
        /// 45396 has no member. The run resumes here at 45397 and ends at 45403.
        /// </summary>
        FID_HANGUP_INITIATOR = 45397,    // 45397
        FID_HIDE_ANI_FROM_AGENT = 45398,    // 45398
        FID_IS_REMOVE_SKILLS = 45399,    // 45399
        FID_IS_ATTENDABLE = 45400,    // 45400
        FID_ENTRY_POINT_NAME = 45401,    // 45401
        FID_ENTRY_POINT_ID = 45402,    // 45402
        FID_IS_PARAMETER_ACCEPTED = 45403,    // 45403
        /// <summary>
        /// Values 45404 to 45407 have no member. This run takes 45408 to 45414.
        /// </summary>
        FID_CAMPAIGN_GLOBAL_ID = 45408,    // 45408
        FID_CAMPAIGNSTATE_TIME_IN_PREVIOUS = 45409,    // 45409
        FID_NOW_DISCONNECTED = 45410,    // 45410
        FID_IDENTITY_CTI = 45411,    // 45411
        FID_CALLS_PER_SECOND = 45412,    // 45412
        FID_QUEUE_ID = 45413,    // 45413
		FID_QUEUE_ID_LIST = 45414,
        /// <summary>
        /// Values 45415 to 45439 have no member. The recording members take 45440 to 45443 and then
        /// 45446 to 45450, so 45444 and 45445 have no member.
        /// </summary>
        FID_RECORDING_STORAGE_LOCATION = 45440,   // 45440
        FID_RECORDING_CALL_INFO = 45441,   // 45441
        FID_RECORDING_CONTROL = 45442,   // 45442
        FID_RECORDING_ITEM_RESULT = 45443,   // 45443
        FID_SCREEN_RECORDING_CALL_INFO = 45446,   // 45446
        FID_SCREEN_RECORDING_CALLS = 45447,   // 45447
        FID_SEGMENT_CALL_OFFSET = 45448,   // 45448
        FID_SEGMENT_IMAGE_OFFSET = 45449,   // 45449
        FID_RECORDING_CLIENT_TIME_OFFSET = 45450,   // 45450
        /// <summary>
        /// 45568 is 0xB200. This run takes 45568 to 45573, and the next members start at 45697.
        /// </summary>
        FID_INITIATED_BY_INTEGRATION_LIBRARY = 45568,   // 45568
        FID_EMAIL_HISTORY = 45569,   // 45569
        FID_EMAIL_AGED_REFCOUNT = 45570,    // 45570
        FID_MCS_REQUEST_STATE_ID = 45571,    // 45571
        FID_MCS_REMOTING_TASK_RESULT = 45572,   // 45572
        FID_MCS_IS_WORKING_COPY_EXIST = 45573,   // 45573
        FID_HISTORY_TRACKING_XML = 45697,   // 45697
        FID_HISTORY_TRACKING_LENGTH = 45698,   // 45698
        FID_THREAD_ID = 45699,   // 45699
        /// <summary>
        /// 46080 is 0xB400. The DPS members and FID_DisableCSAReUseMediaLeg take 46080 to 46087.
        /// </summary>
        FID_ISDPSAGENT = 46080,   // 46080
        FID_DPSID = 46081,   // 46081
        FID_DPS_CONVERSATION_ID = 46082,   // 46082
        FID_DisableCSAReUseMediaLeg = 46083,   // 46083
        FID_DPS_REFRESH_LOGON = 46084,   // 46084
        FID_DPS_SIP_STACK_IP = 46085,   // 46085
        FID_DPS_SIP_STACK_PORT = 46086,   // 46086
        FID_DPS_NAME = 46087,   // 46087
        /// <summary>
        /// 46336 is 0xB500 and 46592, further down, is 0xB600. Each of these short runs starts at a
        /// multiple of 256.
        /// </summary>
        FID_QUEUE_CHANGE_SEQ_NUM = 46336,   // 46336
        FID_IS_QUEUE_OVERFLOW = 46337,   // 46337
        FID_ARRIVAL_TIME_BIAS_SET_BY_SCRIPT = 46338,   // 46338
        FID_QUEUE_OFFERED_REASON = 46339,   // 46339
        FID_IS_INTERMEDIATE_CALL = 46340,   // 46340
        FID_SUPPORTED_MEDIA_TYPES = 46592,   // 46592
        FID_ROUTABLE_MEDIA_TYPES = 46593,   // 46593
        /// <summary>
        /// 46848 is 0xB700. This run takes 46848 to 46857 with no gap.
        /// </summary>
        FID_P_ASSERT_ID = 46848,   // 46848
        FID_P_ASSERT_ID_TEL = 46849,   // 46849
        FID_PRIVACY = 46850,   // 46850
        FID_P_ASSERT_CONTEXT = 46851,   // 46851
        FID_P_ASSERT_CONTEXT_TEL = 46852,   // 46852
        FID_PANI_OPERATOR_CODE = 46853,   // 46853
        FID_PANI_ACCESS_TYPE = 46854,   // 46854
        FID_PANI_LOCAL_AREA_CODE = 46855,   // 46855
        FID_MEDIA_TYPES_LIST = 46856,   // 46856
        FID_CALLER_DISPLAY_NAME = 46857,   // 46857
        /// <summary>
        /// 47104 (0xB800), 47360 (0xB900), 47616 (0xBA00) and 47872 (0xBB00) each start a short run
        /// of their own.
        /// </summary>
        FID_MEDIA_PROTOCOL = 47104,   // 47104
        FID_PROTOCOL_DISCONNECT_CODE = 47105,   // 47105
        FID_DISCONNECT_INITIATOR = 47106,   // 47106
        FID_MEDIA_CALL_IDENTIFIER = 47107,    // 47107
        FID_MEDIA_LOCAL_ADDRESS = 47360,   // 47360
        FID_MEDIA_REMOTE_ADDRESS = 47361,   // 47361
        FID_RTP_RECV_CON_ID = 47616,    // 47616
        FID_RTP_SEND_CON_ID = 47617,   // 47617
        /// <summary>
        /// The run from here takes 47872 to 47881 with no gap. Values 47882 to 51967 have no
        /// member.
        /// </summary>
        FID_CAMPAIGN_ENTRY_POINT_ID = 47872,    // 47872
        FID_VMP_DETECTION_STATUS = 47873,    // 47873
        FID_IS_AGED_CALL = 47874,    // 47874
        FID_MASK_DIGITS = 47875,
        FID_RTP_ISREMOTETAPI = 47876,
        FID_CHAINED_CAMPAIGN_NAME = 47877,
        FID_RESOURCE_STATUS = 47878,
        FID_UNAVAILABLE_REASON = 47879,
        FID_CALLER_DISCONNECTED = 47880,
        FID_CAMPAIGN_ID_LIST = 47881,
        /// <summary>
        /// 51968 is 0xCB00. In this range each group of members starts on a multiple of 16 (51968,
        /// 51984, 52000, 52016, and so on), which leaves room for up to sixteen codes per group.
        /// </summary>
        FID_SKILLS_LIST = 51968,   // 51968
        FID_CALLDATA_MESSAGE = 51969,   // 51969
        FID_FROM_LIST = 51970,   // 51970
        FID_EMAIL_CALL_PARTS_LIST = 51971,    // 51971
        FID_OPTIONAL_PARAMETERS_LIST = 51972,    // 51972
        FID_OPTIONAL_PARAMETER = 51973,   // 51973
        FID_ITEMS_LIST = 51974,    // 51974
        FID_MAX_CALL_PARTS = 51975,   // 51975
        FID_OPTIONAL_PARAMETERS_DATA = 51976,   // 51976
        FID_PULLING_AGENT_INFO = 51977,   // 51977
        FID_TEAMS_LIST = 51978,   // 51978
        FID_ITEM_AGENT_TAGGING = 51979,   // 51979
        FID_ITEM_TAGGING = 51980,   // 51980
        FID_ORIGINATING_CALLINFO = 51984,   // 51984
        FID_MAX_EMAIL_BODY_SIZE = 51985,   // 51985
        FID_CALLER_INFO = 52000,   // 52000
        FID_ORIGINATING_ITEMDATA = 52001,   // 52001
        FID_ITEM_ID = 52016,   // 52016
        FID_MESSAGE_STORE_ID = 52017,   // 52017
        FID_ITEM_ARRIVAL_TIME = 52018,   // 52018
        FID_DESTINATION_FOLDER_ID = 52019,   // 52019
        FID_ORIGINAL_FOLDER_ID = 52020,   // 52020
        FID_ORIGINAL_MESSAGE_STORE_ID = 52021,   // 52021
        FID_ORIGINAL_ITEM_ID = 52022,   // 52022
        FID_PARENT_ITEM_ID = 52023,   // 52023
        FID_LAST_ACD_FOLDER_ID = 52024,   // 52024
        FID_ITEM_STATE = 52032,    // 52032
        FID_ITEM_HISTORY = 52033,   // 52033
        FID_ITEM_AGED_REFCOUNT = 52034,   // 52034
        FID_ITEM_STATE_CHANGE_RESULT = 52035,   // 52035
        FID_REASON_ITEM_IN_THIS_FOLDER = 52036,   // 52036
        FID_SCHEDULE_TIME = 52048,   // 52048
        FID_ATTACHMENT_URL = 52049,   // 52049
        FID_ORIGINATING_AGENTID = 52050,   // 52050
        FID_ACD_CALLBACK_FOLDER_NAME = 52051,   // 52051
        FID_SEGREGATION_GROUP_ID = 52052,   // 52052
        FID_CALL_ARRIVAL_RESULT = 52064,   // 52064
        FID_CHANGE_ITEM_STATE_BEHAVIOR = 52065,   // 52065
        FID_SUPPRESS_ACK = 52066,   // 52066
        FID_CALL_INITIATION_RESULT = 52067,   // 52067
        /// <summary>
        /// FID_EMAIL_REPLY_TO takes 52079, one below 52080, where the email address members start
        /// on a multiple of 16. The group beginning at 52080 runs on to 52096.
        /// </summary>
        FID_EMAIL_REPLY_TO = 52079,   // 52079
        FID_EMAIL_DISPLAYNAME_PART = 52080,   // 52080
        FID_EMAIL_ADDRESS_PART = 52081,   // 52081
        FID_EMAIL_ADDRESS = 52082,   // 52082
        FID_EMAIL_FROM = 52083,   // 52083
        FID_EMAIL_TO = 52084,   // 52084
        FID_EMAIL_SENDER = 52085,   // 52085
        FID_EMAIL_IMPORTANCE = 52086,   // 52086
        FID_EMAIL_CALL_PART = 52087,   // 52087
        FID_MESSAGE_CALL_INFO = 52088,   // 52088
        FID_ITEM_STATE_INFO = 52089,   // 52089
        FID_MESSAGE_ITEM_INFO = 52090,   // 52090
        FID_FOLDER_ROLE = 52091,   // 52091
        FID_EMAIL_RECEIVED_TIME = 52092,   // 52092
        FID_EMAIL_SENT_TIME = 52093,   // 52093
        FID_EMAIL_CC = 52094,   // 52094
        FID_EMAIL_BCC = 52095,   // 52095
        FID_EMAIL_BODY_PREVIEW = 52096,   // 52096
        FID_REPLY_ALL = 52112,   // 52112
        FID_SUPPORT_STAFF_EMAIL = 52113,   // 52113
        FID_EMAIL_CALL_PART_TYPE = 52114,    // 52114
        FID_EMAIL_MSG_TYPE = 52115,   // 52115
        FID_CONTENT_ID = 52128,   // 52128
        FID_CONTENT_TYPE = 52129,   // 52129
        FID_CONTENT_SIZE = 52130,   // 52130
        FID_EXTERNAL_MAILBOX_ADDRESS = 52131,   // 52131
        FID_ACD_VOICEMAIL_FOLDER_NAME = 52132,   // 52132
        FID_MS_SERVER_ID = 52133,   // 52133
        FID_VOICEMAIL_AUDIO_BLOB = 52134,   // 52134
        FID_USER_ROLE = 52144,   // 52144
        FID_KEEP_DRAFT = 52145,   // 52145
        FID_EMPTY_REPLYTO = 52146,   // 52146
        FID_EMPTY_TO = 52147,   // 52147
        FID_EMPTY_CC = 52148,   // 52148
        FID_EMPTY_BCC = 52149,   // 52149
        FID_IS_EMAIL_FIELDS_MODIFIED = 52150,   // 52150
        FID_ITEM_OPERATION_TIMEOUT = 52160,   // 52160
        FID_FOLDER_OPERATION_TIMEOUT = 52161,   // 52161
        FID_DEFER_TYPE = 52176,   // 52176
        FID_DEFERRING_GROUP_ID = 52177,   // 52177
        FID_DEFERRING_AGENT_ID = 52178,   // 52178
        FID_DEFER_GROUP_ID = 52179,   // 52179
        FID_DEFER_AGENT_ID = 52180,   // 52180
        FID_DEFER_FOLDER_ID = 52181,   // 52181
        FID_DEFER_TIME = 52182,   // 52182
        FID_IS_REPLIED = 52183,   // 52183
        FID_IS_PULLED = 52192,   // 52192
        FID_MESSAGE_ROUTING_INFO = 52193,   // 52193
        FID_PULL_TIME = 52194,   // 52194
        FID_AGED_TIME = 52195,   // 52195
        FID_PULL_TYPE = 52196,   // 52196
        FID_RESTORED_FROM_ARCHIVE_MSR_TIMESTAMP = 52197,   // 52197
        /// <summary>
        /// 52224 is 0xCC00. This run takes 52224 to 52232.
        /// </summary>
        FID_VM_MAILBOX_ID = 52224,   // 52224
        FID_VM_MAILBOX_STATUS_TS = 52225,   // 52225
        FID_LOCALIZATION_PARAMS = 52226,   // 52226
        FID_SENT_TIME_FOMRATED = 52227,   // 52227
        FID_FROM_CAPTION = 52228,   // 52228
        FID_TO_CAPTION = 52229,   // 52229
        FID_CC_CAPTION = 52230,   // 52230
        FID_SENT_CAPTION = 52231,   // 52231
        FID_SUBJECT_CAPTION = 52232,   // 52232
        /// <summary>
        /// 52480 is 0xCD00. The CIS members run to 52498, and 52483 and 52486 have no member.
        /// </summary>
        FID_CIS_SESSION_ID = 52480,   // 52480
        FID_CIS_KEEPALIVE = 52481,   // 52481
        FID_CIS_ERROR_CODE = 52482,   // 52482
        FID_CIS_MASK_EVENT_ID = 52484,   // 52484
        FID_CIS_VERSION_ID = 52485,   // 52485
        FID_CIS_IS_SNAPSHOT_REQUIRED = 52487,   // 52487
        FID_CIS_EVENTS_DESCRIPTOR_INFO = 52488,   // 52488
        FID_CIS_EVENTS_MASK_INFO = 52489,    // 52489
        FID_CIS_APPLICATION_ID = 52490,   // 52490
        FID_CISID = 52491,   // 52491
        FID_CIS_AIS_SNAPSHOT_VERSION = 52492,   // 52492
        FID_CIS_AGENT_LOGIN_STATUS = 52493,    // 52493
        FID_CIS_AGENT_CALL_LIST = 52494,    // 52494
        FID_CIS_SUPERVISOR_MONITOR_LIST = 52495,    // 52495
        FID_CIS_REQUESTOR_ID = 52496,    // 52496
        FID_CIS_REQUEST_STATUS = 52497,    // 52497
        FID_CIS_GET_EVENTS_INFO = 52498,   // 52498
        /// <summary>
        /// 52736 (0xCE00) is the only member in its range.
        /// </summary>
        FID_PERSON_ID = 52736,   // 52736
        /// <summary>
        /// This run starts at 52993, one above 0xCF00 (52992), which has no member. It goes to
        /// 53001, and numbering resumes at 53018.
        /// </summary>
        FID_ADAPTER_LINE_ID = 52993,   // 52993
        FID_ADAPTER_CHANNEL_ID = 52994,   // 52994
        FID_ADAPTER_REQUEST_HANGUP = 52995,   // 52995
        FID_THIRD_PARTY_CALL_ID = 52996,   // 52996
        FID_ADAPTER_LISTEN_MODE = 52997,   // 52997
        FID_ADAPTER_IS_LOGOUT = 52998,   // 52998
        FID_CAMPAIGN_INFO = 52999,   // 52999
        FID_AGENT_MODE = 53000,   // 53000
        FID_AGENT_PRIORITY = 53001,   // 53001
        /// <summary>
        /// Values 53002 to 53017 have no member. From here to FID_THIRD_PARTY_AUTO_RECORDING the
        /// values run from 53018 to 53033.
        /// </summary>
        FID_THIRD_PARTY_PERSON_ID = 53018,
        FID_THIRD_PARTY_CAMPAIGN_ID = 53019,   // 53019
        FID_THIRD_PARTY_TENANT_ID = 53020,
        FID_ADAPTER_RINGING_TYPE = 53021,   // 53021
        FID_THIRD_PARTY_CALL_DIRECTION = 53022,
        FID_THIRD_PARTY_SERVICE_CODE = 53023,   // 53023
        FID_THIRD_PARTY_CALL_JOB_CODE = 53024,
        FID_THIRD_PARTY_CALLED_NUMBER = 53025,   // 53025
        FID_THIRD_PARTY_CALLING_NUMBER = 53026,
        FID_THIRD_PARTY_CALL_PATH = 53027,   // 53027
        FID_THIRD_PARTY_TRUNK_GROUP = 53028,
        FID_THIRD_PARTY_CARRIER_CODE = 53029,   // 53029
        FID_THIRD_PARTY_CALL_TAG = 53030,
        FID_THIRD_PARTY_CALL_DATA = 53031,   // 53031
        FID_THIRD_PARTY_MAX_RING_TIME = 53032,
        FID_THIRD_PARTY_AUTO_RECORDING = 53033,   // 53033
        /// <summary>
        /// 53040 and 53050 stand alone. FID_THIRD_PARTY_REDIAL at 53050 is followed directly by
        /// 53051.
        /// </summary>
        FID_IS_ANSWERING_MACHINE_DETECTION_ENABLED = 53040,   // 53040
        FID_THIRD_PARTY_REDIAL = 53050,   // 53050
        FID_ELSBETH_DISPOSITION_CODE = 53051,
        /// <summary>
        /// The members from here take 53056 to 53065 with no gap.
        /// </summary>
        FID_ROUTING_TYPE = 53056,
		FID_CAMPAIGN_INFO_LIST = 53057,
		FID_PLAYBACK_AUDIO_USE_CASE = 53058,   // 53058
		FID_PLAYBACK_AUDIO_FILE_URL = 53059,
		FID_PLAYBACK_AUDIO_LINE_TYPE = 53060,   // 53060
		FID_FORCED_LEAVE_CAMPAIGN = 53061,
		FID_STOP_LISTEN_OPTION = 53062,   // 53062
		FID_START_OF_CAMPAIGNS_COLLECTION = 53063,
		FID_ELSBETH_CAMPAIGN_ID = 53064,
		FID_PREVENT_PENDING_UNAVAILABLE = 53065,
		/// <summary>
		/// These four take 53082 to 53085.
		/// </summary>
		FID_IS_ELSBETH = 53082,   // 53082
		FID_IS_CLOSED_PREVIEW = 53083,   // 53083
        FID_CALL_START_TIME = 53084,
        FID_IS_PLAYBACKAUDIO_CONFERENCE = 53085,   // 53085
        /// <summary>
        /// 53248 (0xD000) and 53504 (0xD100), just below, each stand alone.
        /// </summary>
        FID_FOLDERS_LIST = 53248,   // 53248
        FID_DTR_EXPORT_STATUS = 53504,   // 53504
        /// <summary>
        /// 56065 and 56066 sit directly below FID_ABSOLUTELYTHELASTONE (56067), so no code fits
        /// between them and that top member.
        /// </summary>
        FID_TEST_CALLINFO_LIST = 56065,
        FID_TEST_CALLINFO = 56066,
        /// <summary>
        /// Names the IPC code and the screen recorder use for codes listed above.
        /// </summary>
        embeddedMessage = EMBEDDED_RAW_BINARY_MESSAGE,
        /// <summary>
        /// Each member from here through CallOutMediaType takes the value of the member it names,
        /// so it always stays equal to that member. Changing the target's number moves the alias
        /// with it. Because the two names share one value, turning that value into text may give
        /// either name.
        /// </summary>
        userArgName = IPC_USER_ARG,
        userArgValue = IPC_USER_VAL,
        /// <summary>
        /// CONFIG_ID equals FID_CONFIGID, 34306.
        /// </summary>
        CONFIG_ID = FID_CONFIGID,
        /// <summary>
        /// These two make five names for 64, along with GLOBAL_FID_BASE, IPC_FID_BASE and
        /// IPC_SOURCE_ADDRESS.
        /// </summary>
        SOURCE_ADDRESS = IPC_SOURCE_ADDRESS,
        IPC_MSG_SOURCEADDR = IPC_SOURCE_ADDRESS,
        /// <summary>
        /// IPC_MSG_DSTADDR equals IPC_DESTINATION_ADDRESS, 65.
        /// </summary>
        IPC_MSG_DSTADDR = IPC_DESTINATION_ADDRESS,
        /// <summary>
        /// The relay is the hop a message last came from, which the IPC code reads as its sender.
        /// </summary>
        IPC_MSG_RELAYADDR = FID_SENDERADDRESS,
        /// <summary>
        /// IPC_MSG_PRESENCE equals IPC_ADDRESSING_EXTENSION_PRESENCE, 94.
        /// </summary>
        IPC_MSG_PRESENCE = IPC_ADDRESSING_EXTENSION_PRESENCE,
        /// <summary>
        /// CallId and CallSetId equal FID_CALLID (32768) and FID_CALLSETID (32769).
        /// </summary>
        CallId = FID_CALLID,
        CallSetId = FID_CALLSETID,
        /// <summary>
        /// CallOutMediaType equals FID_CALLOUT_TYPE, 34583.
        /// </summary>
        CallOutMediaType = FID_CALLOUT_TYPE,
        /// <summary>
        /// A field not read yet carries this id until its own is parsed.
        /// </summary>
        reserved = 0,
        /// <summary>
        /// Codes with no earlier member, taken from the unused range below
        /// FID_ABSOLUTELYTHELASTONE.
        /// </summary>
        FID_SERVER_ID = 56001,
        /// <summary>
        /// From FID_SERVER_ID to MillisecondsPortionOfArrivalTime the values run from 56001 to
        /// 56016 with no gap. None of them repeats any earlier value.
        /// </summary>
        FID_SERVER_TYPE = 56002,
        FID_IS_CALL_REJECTED_SCRIPT = 56003,
        FID_SCRIPTABLE_MARK = 56004,
        FID_TEAM_ID = 56005,
        FID_CIS_EVENT_CREATION_TIME = 56006,
        FID_AGENT_ID = 56007,
        FID_LOGGED_IN_AGENTS_COUNT = 56008,
        FID_STATS_RELEASE_CODE = 56009,
        FID_STATS_AGENT_CALL_INFO_FIRST = 56010,
        FID_STATS_AGENT_CALL_INFO_N = 56011,
        IPC_LOCAL_ADDR_UPDATE = 56012,
        INTERNAL_REQUESTER_IS_A_SERVICE = 56013,
        DS_RESOLVED_IPC_ADDRESS = 56014,
        IPC_DUMP_SERVICES = 56015,
        /// <summary>
        /// 56016 ends this run. Values 56017 to 56064 have no member and are the room left before
        /// the test codes at 56065.
        /// </summary>
        MillisecondsPortionOfArrivalTime = 56016,
        /// <summary>
        /// At 56067, this member is greater than every other value in the enum, including the test
        /// codes at 56065 and 56066.
        /// </summary>
        FID_ABSOLUTELYTHELASTONE = 56067
    }
}

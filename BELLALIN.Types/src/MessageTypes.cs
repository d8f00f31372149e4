/*
 * Gives each message kind a fixed int code. Every value is written out, in hexadecimal or decimal,
 * and members are grouped into blocks by name prefix, so casting a received number to this type
 * yields the member with that value. Values mostly climb through the file. Gaps lie between
 * blocks, and one contract block is declared out of order. Many pairs of names share a value,
 * either by repeating a literal or, in the closing section, by naming another member.
 * MAXIMUM_MESSAGE_TYPE bounds every positive code from above, and INVALID and UNKNOWN_TYPE take
 * -1, the only value below zero.
 */
using System;

namespace BELLALIN.Types
{
	/// <summary>
	/// Every member has an explicit value, so reordering declarations never changes a code, but
	/// renumbering any member changes what goes on the wire. The underlying type is int, and codes
	/// run from 0 up to MAXIMUM_MESSAGE_TYPE (56067). Several names share one value. Because of
	/// that, ToString and Enum.GetName may return either alias for a shared value, and a switch
	/// cannot hold case labels for two aliases of the same value. Casting an int that matches no
	/// member still succeeds, so use Enum.IsDefined where a received code has to be checked.
	/// </summary>
	public enum MessageTypes
	{
		/// <summary>
		/// The IPC handshake codes reuse 1 and 2, so TEST and HEARTBEAT carry the same numbers. A
		/// receiver can tell them apart only by context, never by the value.
		/// </summary>
		IPC_HANDSHAKE_REQ			= 0x0001,   //  1
		/// <summary>
		/// Declaring the handshake pair ahead of NULL_TYPE has no effect on any value.
		/// Enum.GetNames and Enum.GetValues also return members sorted by value rather than by
		/// declaration, so this order is not visible through reflection either.
		/// </summary>
		IPC_HANDSHAKE_ACK			= 0x0002,   //  2
		/// <summary>
		/// Zero is the default value of this enum, so an unassigned MessageTypes field reads as
		/// NULL_TYPE.
		/// </summary>
		NULL_TYPE					= 0x0000,   //  0
		/// <summary>
		/// A received 1 compares equal to both TEST and IPC_HANDSHAKE_REQ. An if-test written
		/// against either name therefore also fires for messages meant under the other name.
		/// </summary>
		TEST						= 0x0001,	//  1
		/// <summary>
		/// Because 2 is doubled, a Dictionary keyed by MessageTypes cannot hold separate entries
		/// for HEARTBEAT and IPC_HANDSHAKE_ACK. Calling Add with the second name throws
		/// ArgumentException for a duplicate key.
		/// </summary>
		HEARTBEAT					= 0x0002,	//  2
		/// <summary>
		/// The enum has no Flags attribute and its values are consecutive, so combining codes with
		/// bitwise OR only produces another code. For example, TEST | HEARTBEAT is 1 | 2 = 3, which
		/// is CS_CALLARRIVAL.
		/// </summary>
		CS_CALLARRIVAL				= 0x0003,	//  3
		CS_ACKCALLARRIVAL			= 0x0004,	//  4
		CS_SCRIPTCOMPLETED			= 0x0005,	//  5
		/// <summary>
		/// Both spellings resolve to 6, so a message sent under either name is received as the same
		/// code.
		/// </summary>
		CS_NACK_CALL_ARRIVAL		= 0x0006,	//  6
		/// <summary>
		/// Enum.Parse accepts either spelling of this code and yields 6. Text in configuration or
		/// logs may carry either name and still map to the same member.
		/// </summary>
		CS_NACKCALLARRIVAL			= 0x0006,	//  6
		CS_CALLINFO					= 0x0007,	//  7
		CS_PICKUPCALL				= 0x0008,	//  8
		CS_ACKCALLPICKUP			= 0x0009,	//  9
		REQUEST_SHUTDOWN			= 0x000A,	//  10
		SHUTDOWN_IN_PROGRESS		= 0x000B,	//  11
		SHUTDOWN_COMPLETE			= 0x000C,	//  12
		RECOVERY_IN_PROGRESS		= 0x000D,	//  13
		RECOVERY_COMPLETE			= 0x000E,	//  14
		ERROR_INFORMATION			= 0x000F,	//  15
		/// <summary>
		/// The values 16 to 31 (0x10 to 0x1F) fill one 16-value span, and every member in it has an
		/// AGENT_ prefix. The next value, 32, is CS_CHAT.
		/// </summary>
		AGENT_LOGON					= 0x0010,	//  16
		AGENT_LOGOFF				= 0x0011,	//  17
		AGENT_CALL_PICKUP			= 0x0012,	//  18
		AGENT_FREE 					= 0x0013,	//  19
		AGENT_UNAVAILABLE			= 0x0014,	//  20
		AGENT_AVAILABLE				= 0x0015,	//  21
		AGENT_HANGUP				= 0x0016,	//  22
		AGENT_CALL_REFUSAL			= 0x0017,	//  23
		AGENT_LOGON_ACK				= 0x0018,	//  24
		AGENT_LOGON_NACK			= 0x0019,	//  25
		AGENT_LOGOFF_ACK			= 0x001A,	//  26
		/// <summary>
		/// AGENT_GENERIC_NACK shares 27 with AGENT_LOGOFF_NACK, so a handler for one also receives
		/// the other.
		/// </summary>
		AGENT_LOGOFF_NACK			= 0x001B,	//  27
		AGENT_GENERIC_NACK			= 0x001B,	//  27
		AGENT_RING					= 0x001C,	//  28
		AGENT_STOP_RING				= 0x001D,	//  29
		AGENT_QUERY_RESPONSE		= 0x001E,	//  30
		AGENT_CALL_TRANSFER			= 0x001F,	//  31
		CS_CHAT						= 0x0020,	//  32
		/// <summary>
		/// The upper-case 0X prefix is the same hexadecimal literal as 0x, so 0X0021 is 33.
		/// </summary>
		CS_CALLACCEPTED				= 0X0021,	//  33
		CS_CALLREJECTED				= 0X0022,	//  34
		CS_GETCALLINFO				= 0X0023,	//  35
		CS_NACKCALLACCEPTED			= 0X0024,	//  36
		CS_NACKPICKUPCALL			= 0X0025,	//  37
		CS_NACKGETCALLINFO			= 0X0026,	//  38
		CS_NACKCALLREJECTED			= 0X0027,	//  39
		CS_NACKCHAT					= 0X0028,	//  40
		CS_ACKHANGUP				= 0X0029,	//  41
		CS_NACKHANGUP				= 0X002A,	//  42
		CS_HANGUP					= 0X002B,	//  43
		CS_UPDATECALLINFO			= 0X002C,	//  44
		CS_ACKUPDATECALLINFO		= 0X002D,	//  45
		CS_NACKUPDATECALLINFO		= 0X002E,	//  46
		/// <summary>
		/// This member uses a lower-case 0x while its neighbours use 0X. The value is still 47, one
		/// above CS_NACKUPDATECALLINFO (46) and one below CS_ACK_CALLOUT (48).
		/// </summary>
		CS_CALLOUT					= 0x002F,	//  47
		CS_ACK_CALLOUT				= 0X0030,	//  48
		CS_NACK_CALLOUT				= 0X0031,	//  49
		
		/// <summary>
		/// These six codes fill 50 through 55 in order, with request, response and nack for each
		/// set.
		/// </summary>
		CM_EXTERNAL_CALLSET_ENUMERATION_REQUEST		= 0x0032, //	50
		CM_EXTERNAL_CALLSET_ENUMERATION_RESPONSE	= 0x0033, //	51
		CM_EXTERNAL_CALLSET_ENUMERATION_NACK		= 0x0034, //	52
		CM_EXTERNAL_AGENTSET_ENUMERATION_REQUEST	= 0x0035, //	53
		CM_EXTERNAL_AGENTSET_ENUMERATION_RESPONSE	= 0x0036, //	54
		CM_EXTERNAL_AGENTSET_ENUMERATION_NACK		= 0x0037, //	55

		/// <summary>
		/// 56 follows straight after the enumeration nack at 55, so 0 through 84 has no unused
		/// value.
		/// </summary>
		CS_NACKUNKNOWN							= 0x0038,			//56

		/// <summary>
		/// The nack for REQUEST_SHUTDOWN (10) sits at 57, far from the request, so a range test
		/// over 10 to 12 does not include it.
		/// </summary>
		REQUEST_SHUTDOWN_NACK					= 0x0039,			//57
		/// <summary>
		/// CF-prefixed names take 58 to 65 here and also 481 to 494, 521 to 523 and 1286 to 1289.
		/// Any test that picks out CF codes by value range needs all four spans.
		/// </summary>
		CF_GETCONFIG							= 0x003A,			//58			
		CF_UPDATECONFIG							= 0x003B,			//59
		CF_UPDATECONFIGACK						= 0x003C,			//60	
		CF_CONFIG								= 0x003D,			//61
		CF_CHANGENOTIFICATION					= 0x003E,			//62
		CF_NACK									= 0x003F,			//63
		CF_CLIENTTERMINATED						= 0x0040,			//64
		CF_SHUTDOWN								= 0x0041,			//65
		/// <summary>
		/// The transfer request (66) and its ack and nack (67, 68) sit together. The agent-side
		/// transfer triplet follows at 69 to 71 in the same request, ack, nack order.
		/// </summary>
		CS_REQUEST_TRANSFER						= 0x0042,			//66
		TRANSFER_ACK_CS							= 0x0043,			//67
		TRANSFER_NACK_CS						= 0x0044,			//68
		AGENT_TRANSFER							= 0x0045,			//69
		AGENT_ACK_TRANSFER						= 0x0046,			//70
		AGENT_NACK_TRANSFER						= 0x0047,			//71
		CM_AGENT_CALL_ENUMERATION				= 0x0048,			//72
		/// <summary>
		/// The bind codes take 73 to 83 with no gaps. Each bind request (73, 76) is followed
		/// directly by its ack and nack, and the replies for both sides follow at 79 to 82.
		/// </summary>
		CS_REQUEST_AGENT_BIND					= 0x0049,			//73
		AGENT2CM_ACK_CSBIND_RQ					= 0x004A,			//74
		AGENT2CM_NACK_CSBIND_RQ					= 0x004B,			//75
		REQUEST_AGENT_BIND_TO_CALL				= 0x004C,			//76
		AGENT2CM_ACK_AGBIND_RQ					= 0x004D,			//77
		AGENT2CM_NACK_AGBIND_RQ					= 0x004E,			//78
		CM2AGENT_ACK_BIND_REQUEST				= 0x004F,			//79
		CM2AGENT_NACK_BIND_REQUEST				= 0x0050,			//80
		CM2CS_ACK_BIND_REQUEST					= 0x0051,			//81
		CM2CS_NACK_BIND_REQUEST					= 0x0052,			//82
		AGENT_REQUEST_AGENT_BIND				= 0x0053,			//83
		CS_INCALL_SIGNALLING					= 0x0054,			//84

        /// <summary>
        /// From here on the codes keep climbing by one, continuing the range that started at 0.
        /// Some codes are skipped, for example 0x015E (350) and 0x016E (366), so these blocks are
        /// not contiguous.
        /// </summary>
        CS_CALLSTATETIMEOUT                     = 0x0055,			//85

        CS_NEWMEDIASTREAM                       = 0x0056,           //86
        CS_ACKNEWMEDIASTREAM                    = 0x0057,           //87
        CS_NACKNEWMEDIASTREAM                   = 0x0058,           //88
        CHANGE_AGENT_ATTRIBUTES                 = 0x0059,           //89
        SET_AGENT_CALL_CHOICE_ORDERING          = 0x005A,           //90
        CS_PUSHURL                              = 0x005B,			//91	
		/// <summary>
		/// INTERNAL_IPC_ADDRESSING_REQ in the closing section is defined as this member. Giving
		/// this member a new value moves that alias with it, and the two names stay equal.
		/// </summary>
		IPC_ADDRESSING_REQUEST					= 0x005C,			//92
		/// <summary>
		/// INTERNAL_IPC_ADDRESSING_RSP refers to this member, so it is also 93. The nack at 94 has
		/// no alias.
		/// </summary>
		IPC_ADDRESSING_REQUEST_ACK				= 0x005D,			//93
		IPC_ADDRESSING_REQUEST_NACK				= 0x005E,			//94
		CS_REQUESTESCALATE						= 0x005F,			//95
		CS_ESCALATE_ACK							= 0x0060,			//96
		CS_ESCALATE_NACK						= 0x0061,			//97
		START_HEARTBEAT_MONITORING				= 0x0062,			//98
		STOP_HEARTBEAT_MONITORING				= 0x0063,			//99
		/// <summary>
		/// PING and PONG differ by one (100, 101). The other PING/PONG pairs follow the same
		/// spacing: MESSAGEMONITOR at 116 and 117, AGENT at 140 and 141, and CIS at 4165 and 4166.
		/// </summary>
		PING									= 0x0064,			//100
		PONG									= 0x0065,			//101
		HEARTBEAT_MONITORING_STOPPED			= 0x0066,			//102
		MISSED_HEARTBEAT						= 0x0067,			//103
		NO_PONG									= 0x0068,			//104
		CL_HANGUP								= 0x0069,			//105
		AGENT_STATE_CHANGE						= 0x006A,			//106
		AGENT_COMM_FAULT						= 0x006B,			//107
		/// <summary>
		/// Mixed-case names count the same as upper-case ones. Enum.Parse compares names
		/// case-sensitively unless asked to ignore case, so text must match this spelling exactly.
		/// </summary>
		EligibleRequirementSetsOfAttributeSet_RESPONSE			= 0x006C,   //108
		EligibleAttributSetsOfRequirementSet_RESPONSE			= 0x006D,	//109
		EligibleRequirementSetsOfAttributeSet_NACK				= 0x006E,	//110
		EligibleAttributSetsOfRequirementSet_NACK				= 0x006F,	//111
		/// <summary>
		/// Each response here is its query plus 2. CM_CALL_QUERY 112 maps to CM_CALL_QUERY_RESPONSE
		/// 114, and CM_AGENT_QUERY 113 maps to CM_AGENT_QUERY_RESPONSE 115.
		/// </summary>
		CM_CALL_QUERY							= 0x0070,	//112
		CM_AGENT_QUERY							= 0x0071,	//113
		CM_CALL_QUERY_RESPONSE					= 0x0072,	//114
		CM_AGENT_QUERY_RESPONSE					= 0x0073,	//115
		MESSAGEMONITOR_PING						= 0x0074,	//116
		MESSAGEMONITOR_PONG						= 0x0075,	//117
		MESSAGEMONITOR_COMMFAULT				= 0x0076,	//118
		TRANSLATOR_SERVICE						= 0x0077,	//119
		CS_AGENTCONNECTED						= 0x0078,	//120
		REQUEST_AGENT_LOGON						= 0x0079,	//121
		AGENT_FREE_ACK							= 0x007A,	//122
		AGENT_FREE_NACK							= 0x007B,	//123
		AGENT_STATE_CHANGE_NACK					= 0x007C,	//124
		AGENT_AVAILABLE_NACK					= 0x007D,	//125
		ENTITY_READY							= 0x007E,	//126
		ENTITY_NOT_READY						= 0x007F,	//127
		ENTITY_SHUTDOWN							= 0x0080,	//128
		CALLMATCHER_QUERY						= 0x0081,	//129
		SERVICE_SERVICE							= 0x0082,	//130
		/// <summary>
		/// This response is numbered one below its query (131 against 132), the reverse of the CM
		/// query pairs just above, where the response comes after.
		/// </summary>
		RESOURCE_QUERY_RESPONSE					= 0x0083,	//131
		RESOURCE_QUERY							= 0x0084,	//132
		/// <summary>
		/// Reservation and release each form a request, ack, nack triplet (133 to 135 and 136 to
		/// 138). Within each triplet the ack is the request plus 1 and the nack is the request plus
		/// 2.
		/// </summary>
		RESOURCE_RESERVATION					= 0x0085,	//133
		RESOURCE_RESERVATION_ACK				= 0x0086,	//134
		RESOURCE_RESERVATION_NACK				= 0x0087,	//135
		RESOURCE_RELEASE						= 0x0088,	//136
		RESOURCE_RELEASE_ACK				    = 0x0089,	//137
		RESOURCE_RELEASE_NACK					= 0x008A,	//138
		CS_NACKRING								= 0x008B,	//139
		AGENT_PING								= 0x008C,	//140
		AGENT_PONG								= 0x008D,	//141
		IP_ADDRESS_REQUEST						= 0x008E,	//142
		IP_ADDRESS_RESPONSE						= 0x008F,	//143
		PSTN_TIMEOUT							= 0x0090,	//144
		CS_TRANSFER								= 0x0091,	//145
        CS_ONHOLD                               = 0x0092,	//146
        CS_WRAPUP                               = 0x0093,	//147
		CS_CALLPICKUP_PENDING					= 0x0094,	//148
		CS_AGENT_MEDIA_CONNECT					= 0x0095,	//149
		CS_AGENT_MEDIA_DISCONNECTED				= 0x0096,	//150
		TCS_REQUEST_LINE_RESTART				= 0x0097,	//151
		AIS_REROUTE								= 0x0098,	//152
		AIS_INVITE								= 0x0099,	//153
		AIS_NACKREROUTE							= 0x009A,	//154
		AIS_NACK_INVITE							= 0x009B,	//155
		AGENT_PASSWORD_CHANGE					= 0x009C,	//156
		STAT_CALLS								= 0x009D,	//157
		STAT_AGENTS								= 0x009E,	//158
		STAT_LINES								= 0x009F,	//159
		/// <summary>
		/// ACOM_AF_STAT_GETSTAT_TIMEOUT at 233 shares part of this name but has its own value.
		/// STAT_GETAGENTSTAT sits at 441.
		/// </summary>
		STAT_GETSTAT							= 0x00A0,	//160
		CS_GETROUTINFO							= 0x00A1,	//161
		SS_GETROUTINFOACK						= 0x00A2,	//162
		SS_GETROUTINFONACK						= 0x00A3,	//163
		/// <summary>
		/// These three values keep the request, ack, nack order at 164, 165 and 166.
		/// </summary>
		CS_CALL_OFFERED							= 0x00A4,	//164
		CS_ACK_CALL_OFFERED						= 0x00A5,	//165
		CS_NACK_CALL_OFFERED					= 0x00A6,	//166
		/// <summary>
		/// The ack and nack for this code are 175 and 174, eight and seven above it. The nack is
		/// numbered before the ack.
		/// </summary>
		INVITE_H323_CONF						= 0x00A7,	//167
		/// <summary>
		/// CS_LOG_ names are spread over several ranges: 168 to 172, 326 and 327, 466, 562, 608 to
		/// 610, 621 to 627 and 1027. No single range test covers them all.
		/// </summary>
		CS_LOG_CallData							= 0x00A8,	//168
		CS_LOG_CallRequest					    = 0x00A9,	//169
		CS_LOG_Skill							= 0x00AA,	//170
		CS_LOG_TransferRing						= 0x00AB,	//171
		CS_LOG_MESSAGE							= 0x00AC,	//172
		CS_CALLOUT_CALL_PROGRESS				= 0x00AD,	//173
		INVITE_H323_CONF_NACK					= 0x00AE,	//174
		INVITE_H323_CONF_ACK					= 0x00AF,	//175

		/// <summary>
		/// The ACOM codes are grouped by prefix in blocks aligned to 16. AWS runs from 0xB0, LS
		/// from 0xC0, AG from 0xD0, CL from 0xE0, MS from 0xF0 and MC from 0x110, so each group has
		/// room to grow without colliding with the next one.
		/// </summary>
		ACOM_AWS_ConnectIPC						= 0x00B0,	//176
		ACOM_AWS_DisconnectIPC					= 0x00B1,	//177
		ACOM_AWS_Destroy						= 0x00B2,	//178
		ACOM_AWS_Connected						= 0x00B3,	//179
		ACOM_AWS_CommFault						= 0x00B4,	//180
		ACOM_AWS_IPC_INITIALIZATION_FAULT		= 0x00B5,	//181
		ACOM_AWS_AppDataInitialized				= 0x00B6,	//182
		ACOM_AWS_Disconnected					= 0x00B7,	//183
		ACOM_AWS_Ping							= 0x00B8,	//184
		ACOM_AWS_ChkReg							= 0x00B9,	//185
		/// <summary>
		/// Besides the AWS names, the 0xB0 block also holds ACOM_AF codes at 186 and 188 and three
		/// more ACOM codes at 189 to 191. A value test over 176 to 191 therefore takes in more than
		/// the AWS-prefixed members.
		/// </summary>
		ACOM_AF_ACTIVE_PENDING_TIMEOUT			= 0x00BA,	//186
		ACOM_AWS_CommRestored					= 0x00BB,	//187
		ACOM_AF_AGENT_LIST_REFRESH              = 0x00BC,	//188

        ACOM_DELAYED_CHANGE_STATE               = 0x00BD,   //189

        /// <summary>
        /// The block and unblock pair takes 190 and 191, the last two values before 192 (0xC0),
        /// where the LS group starts.
        /// </summary>
        ACOM_BlockProcessing                    = 0x00BE,  //190
        ACOM_UnBlockProcessing                  = 0x00BF,  //191

        ACOM_LS_NewAgent			            = 0x00C0, //192
        ACOM_LS_FireEvents			            = 0x00C1, //193
        ACOM_LS_Destroy				            = 0x00C2, //194
        ACOM_LS_ConfigDataArrived	            = 0x00C3, //195
        ACOM_LS_Login				            = 0x00C4, //196
        ACOM_LS_Logout				            = 0x00C5, //197
        /// <summary>
        /// ChkReg occurs in five ACOM groups at different offsets from each group's first value:
        /// AWS 185, LS 198, AG 212, CL 231 and MS 252. None can be derived from another by adding a
        /// fixed offset.
        /// </summary>
        ACOM_LS_ChkReg			                = 0x00C6, //198
        ACOM_LS_LoginIdentityProvider           = 0x00C7, //199

        /// <summary>
        /// 0xC8 to 0xCF (200 to 207) have no member and sit between the LS and AG groups.
        /// </summary>
        ACOM_AG_GoAvailable			            = 0x00D0, //208
        ACOM_AG_GoReleased			            = 0x00D1, //209
        ACOM_AG_ChangePassword		            = 0x00D2, //210
        ACOM_AG_CancelTimeouts		            = 0x00D3, //211
        ACOM_AG_ChkReg				            = 0x00D4, //212
        ACOM_AG_AssistRequestResend	            = 0x00D5, //213
        ACOM_AG_AssistCancel		            = 0x00D6, //214
        ACOM_AG_AssistRequestAgentsList         = 0x00D7, //215
        ACOM_AG_TransfereeListError	            = 0x00D8, //216
        ACOM_AG_ChangeState			            = 0x00D9, //217
        ACOM_AG_NewEmailCall		            = 0x00DA, //218
        ACOM_AG_PullItem			            = 0x00DB, //219

        /// <summary>
        /// The CL group begins at 224 (0xE0). Together with 233, 234 and 235 further down, it uses
        /// 224 to 235 except 232.
        /// </summary>
        ACOM_CL_PickUp				            = 0x00E0, //224
        ACOM_CL_Accept				            = 0x00E1, //225
        ACOM_CL_Refuse				            = 0x00E2, //226
        ACOM_CL_HangUp				            = 0x00E3, //227
        ACOM_CL_PutOnHold			            = 0x00E4, //228
        ACOM_CL_FinishWrapUp		            = 0x00E5, //229
        ACOM_CL_Destruct			            = 0x00E6, //230
        ACOM_CL_ChkReg				            = 0x00E7, //231

        /// <summary>
        /// This code lies inside the CL block at 233, between CL_ChkReg (231) and
        /// CL_ItemMediaConnected (234). 232 has no member.
        /// </summary>
        ACOM_AF_STAT_GETSTAT_TIMEOUT			= 0x00E9, //233

        /// <summary>
        /// Values 236 and 237 (0xEC, 0xED) have no member after ACOM_CL_DestructTimeout at 235.
        /// </summary>
        ACOM_CL_ItemMediaConnected				= 0x00EA, //234
        ACOM_CL_DestructTimeout		            = 0x00EB, //235

        /// <summary>
        /// The first two MS codes are 238 and 239 (0xEE, 0xEF), below 0xF0, so a value test for MS
        /// names has to start at 238.
        /// </summary>
        ACOM_MS_TransferThroughConference		= 0x00EE, //238
        ACOM_MS_TypingIndication				= 0x00EF, //239
        ACOM_MS_PickUp				            = 0x00F0, //240
        ACOM_MS_Accept				            = 0x00F1, //241
        ACOM_MS_Refuse				            = 0x00F2, //242
        ACOM_MS_HangUp				            = 0x00F3, //243
        ACOM_MS_PutOnHold			            = 0x00F4, //244
        ACOM_MS_Transfer			            = 0x00F5, //245
        ACOM_MS_Escalate			            = 0x00F6, //246
        ACOM_MS_SendChatMessage		            = 0x00F7, //247
        ACOM_MS_PushURL				            = 0x00F8, //248
        ACOM_MS_SendDTMF			            = 0x00F9, //249
        ACOM_MS_CancelTimeouts		            = 0x00FA, //250
        ACOM_MS_Destruct			            = 0x00FB, //251
        ACOM_MS_ChkReg				            = 0x00FC, //252
        ACOM_MS_MediaSetupFailed                = 0x00FD, //253
        ACOM_MS_StartRecording                  = 0x00FE, //254
        /// <summary>
        /// 0xFF (255) is the last value that fits in one unsigned byte, and it closes the MS run
        /// that started at 238.
        /// </summary>
        ACOM_MS_StopRecording                   = 0x00FF, //255
        /// <summary>
        /// 0x0100 is 256, the first code that does not fit in one byte.
        /// </summary>
        ACOM_Supervisor_Monitor                 = 0x0100, //256

        /// <summary>
        /// The MC group takes 272 to 276 (0x110 to 0x114). Values 257 to 271 between
        /// ACOM_Supervisor_Monitor and this group have no member.
        /// </summary>
        ACOM_MC_GoSilent			            = 0x0110, //272
        ACOM_MC_GoWhisper			            = 0x0111, //273
        ACOM_MC_GoBargeIn			            = 0x0112, //274
        ACOM_MC_Destruct			            = 0x0113, //275
        ACOM_MC_DestructAll		                = 0x0114, //276

        /// <summary>
        /// Statistics counters start at 0x120 (288), directly after the MC block.
        /// </summary>
        STAT_COUNTER_AGENTS		                = 0x0120,        //288
        STAT_COUNTER_CALLS		                = 0x0121,        //289
        STAT_COUNTER_IPLINKS	                = 0x0122,        //290
        STAT_COUNTER_TRUNKS		                = 0x0123,        //291
        STAT_COUNTER_UTILIZATION                = 0x0124,        //292
        RECEIVE_STAT			                = 0x0125,        //293
        /// <summary>
        /// The startup values for AIS, TCS and CS are 294 to 296, and the shutdown values keep the
        /// same order at 297 to 299. Each shutdown code is its startup code plus 3, for example 294
        /// + 3 = 297.
        /// </summary>
        STARTUP_STAT_AIS		                = 0x0126,        //294
        STARTUP_STAT_TCS		                = 0x0127,        //295      
        STARTUP_STAT_CS			                = 0x0128,        //296
        SHUTDOWN_STAT_AIS		                = 0x0129,        //297
        SHUTDOWN_STAT_TCS		                = 0x012A,        //298
        SHUTDOWN_STAT_CS		                = 0x012B,        //299
        STAT_COUNTER_SERVERS	                = 0x012C,        //300
        STAT_STARTUP_MSG		                = 0x012D,        //301
        
		/// <summary>
		/// Admin and domain codes run on from 302 without gaps up to 324, directly after the
		/// statistics block that ends at 301.
		/// </summary>
		REQUEST_ADMIN_LOGOFF					= 0x012E,		 //302
		ADMIN_LOGOFF							= 0x012F,		 //303
		ADMIN_LOGON								= 0x0130,		 //304
		AIS_NACK_PASSWORD_CHANGE				= 0x0131,        //305
		ADMIN_LOGON_NACK						= 0x0132,        //306
		AGENT_WRAPUP							= 0x0133,		 //307
		AGENT_BUSY								= 0x0134,		 //308
		AIS_STARTUP_MSG							= 0x0135,		 //309
		AIS_SHUTDOWN_MSG						= 0x0136,		 //310
		/// <summary>
		/// Each domain request from 311 to 315 has its NAK six values higher. For example,
		/// ADD_GROUP_TO_DOMAIN 311 pairs with NAK_ADD_GROUP_TO_DOMAIN 317, and
		/// LIST_OF_DOMAIN_GROUPS 315 pairs with 321. LIST_OF_ACCOUNTS (323) has its NAK at 324
		/// instead.
		/// </summary>
		ADD_GROUP_TO_DOMAIN						= 0x0137,		 //311
		ADD_USER_TO_DOMAIN						= 0x0138,		 //312
		DELETE_USER_FROM_DOMAIN					= 0x0139,		 //313
		DELETE_GROUP_FROM_DOMAIN				= 0x013A,		 //314
		LIST_OF_DOMAIN_GROUPS					= 0x013B,		 //315
		AGENT_LOGON_CONTINUE					= 0x013C,		 //316
		NAK_ADD_GROUP_TO_DOMAIN					= 0x013D,		 //317
		NAK_ADD_USER_TO_DOMAIN					= 0x013E,		 //318
		NAK_DELETE_USER_FROM_DOMAIN				= 0x013F,		 //319
		NAK_DELETE_GROUP_FROM_DOMAIN			= 0x0140,		 //320
		NAK_LIST_OF_DOMAIN_GROUPS				= 0x0141,		 //321
		DELETE_USER_FROM_GROUP					= 0x0142,		 //322
		LIST_OF_ACCOUNTS						= 0x0143,		 //323
		NAK_LIST_OF_ACCOUNTS					= 0x0144,		 //324
		CS_CALL_TERMINATED						= 0x0145,		 //325
		CS_LOG_MediaData_TCS					= 0x0146,		 //326
		CS_LOG_MediaData_VCS					= 0x0147,		 //327
		STAT_COUNTER_CAMPAIGNS					= 0x0148,		 //328
		/// <summary>
		/// RTP codes run 329 to 349 without gaps. More RTP names sit at 672 to 676, above
		/// RTP_LAST_MESSAGE (351), so a test against RTP_LAST_MESSAGE as the top does not include
		/// them.
		/// </summary>
		RTP_CONNECTION_CREATE					= 0x0149,		 //329
		RTP_CONNECTION_DELETE					= 0x014A,		 //330
		RTP_CONNECTION_AUDIT					= 0x014B,		 //331
		RTP_CONNECTION_MODIFY					= 0x014C,		 //332
		/// <summary>
		/// RTP_ACK and RTP_NACK (333, 334) are general replies inside the RTP block. No per-request
		/// ack or nack values appear between 329 and 349.
		/// </summary>
		RTP_ACK									= 0x014D,		 //333
		RTP_NACK								= 0x014E,		 //334
		RTP_START_RECORDING						= 0x014F,		 //335
		RTP_STOP_RECORDING						= 0x0150,		 //336
		RTP_BEGIN_RECORDING						= 0x0151,		 //337
		RTP_END_RECORDING						= 0x0152,		 //338
		RTP_ERROR_RECORDING						= 0x0153,		 //339
		RTP_CONNECTION_CREATE_MULTIPLE			= 0x0154,		 //340
		RTP_CONNECTION_DTMFEVENT				= 0x0155,		 //341
		RTP_CONNECTION_ANSMDETECTRESULT			= 0x0156,		 //342
		RTP_CONFERENCE_CREATE					= 0x0157,		 //343
		RTP_CONFERENCE_DELETE					= 0x0158,		 //344
		RTP_CONFERENCE_ADD_PARTICIPANT			= 0x0159,		 //345
		RTP_CONFERENCE_REMOVE_PARTICIPANT		= 0x015A,		 //346
		RTP_CONFERENCE_MODIFY_PARTICIPANT		= 0x015B,		 //347
		RTP_CONFERENCE_RESET					= 0x015C,		 //348
		RTP_CONNECTION_TCP_ESTABLISHED			= 0x015D,		 //349
		/// <summary>
		/// RTP_LAST_MESSAGE (351) and IMS_LAST_MESSAGE (367) each close a 16-code block, with the
		/// code just below them left unused. Code that tests whether a value falls in the RTP or
		/// IMS range has to keep these as the upper ends.
		/// </summary>
		RTP_LAST_MESSAGE						= 0x015F,		 //351
		/// <summary>
		/// IMS codes take 352 to 365 without gaps, directly after RTP_LAST_MESSAGE at 351.
		/// </summary>
		IMS_CREATE_SESSION						= 0x0160,		 //352
		IMS_DELETE_SESSION						= 0x0161,		 //353
		IMS_DELETE_ALL_SESSIONS					= 0x0162,		 //354
		IMS_RENDER								= 0x0163,		 //355
		IMS_RECORD								= 0x0164,		 //356
		IMS_ABORT								= 0x0165,		 //357
		IMS_ACK									= 0x0166,		 //358
		IMS_NACK								= 0x0167,		 //359
		IMS_STREAM_COMPLETE						= 0x0168,		 //360
		IMS_CALL_CONNECTED						= 0x0169,		 //361
		IMS_CONNECT_FAILED						= 0x016A,		 //362
		IMS_MODIFY_SESSION						= 0x016B,		 //363
		IMS_IDLE								= 0x016C,		 //364
		IMS_INUSE								= 0x016D,		 //365
		IMS_LAST_MESSAGE						= 0x016F,		 //367
		AGENT_PARAM_CHANGED						= 0x0170,		 //368
		RTR_LOGON								= 0x0171,		 //369
		NACK_WRAPUP								= 0x0172,		 //370
		TCS_TRUNKS_CONFIG						= 0x0173,		 //371
		VCS_CONFIG_LOGGING						= 0x0174,		 //372
		ENCRYPTED_MESSAGE						= 0x0175,		 //373
		/// <summary>
		/// The bridge and conference codes each form a request, ack, nack triplet (374 to 376 and
		/// 377 to 379). In each, the ack is the request plus 1 and the nack is the request plus 2.
		/// </summary>
		CS_BRIDGE_CALLS							= 0x0176,		 //374
		CS_BRIDGE_CALLS_ACK						= 0x0177,		 //375
		CS_BRIDGE_CALLS_NACK					= 0x0178,		 //376
		CS_CONFERENCE_CALLS						= 0x0179,		 //377
		CS_CONFERENCE_CALLS_ACK					= 0x017A,		 //378
		CS_CONFERENCE_CALLS_NACK				= 0x017B,		 //379
		CS_RECORD_DATA							= 0x017C,		 //380
		CS_BRIDGE_COMPLETED						= 0x017D,		 //381	
		CS_SEGMENT_DATA							= 0x017E,		 //382
		CMS_STARTED								= 0x017F,		 //383
		SERVER_STARTED							= 0x0180,		 //384
		REQUEST_SERVER_PAUSE					= 0x0181,		 //385
		/// <summary>
		/// The jump from 385 to 399 leaves 386 to 398 unassigned.
		/// </summary>
		SERVER_STOPPED							= 0x018F,		 //399
		AGENT_AIS_LOG_MESSAGE					= 0x0190,		 //400
		REQUEST_AGENT_LOGOFF					= 0x0191,		 //401
		MESSAGE_TO_AGENT						= 0x0192,		 //402
		SECOND_INSTANCE_STATUS					= 0x0193,		 //403
		AGENT_LIST_REQUEST						= 0x0194,		 //404
		AGENT_LIST								= 0x0195,		 //405
		AGENT_DELETION							= 0x0196,		 //406
		/// <summary>
		/// The two DTR codes sit at 416 and 417. Values 407 to 415 and 418 to 431 have no member.
		/// </summary>
		DTR_SUSPEND_WORK						= 0x01A0,		 //416
		DTR_RESUME_WORK							= 0x01A1,		 //417
		/// <summary>
		/// The end-time and stop-time codes (432, 433) lie far from CS_RECORD_DATA (380) and
		/// CS_SEGMENT_DATA (382). No fixed offset links each pair.
		/// </summary>
		CS_RECORD_DATA_ENDTIME                  = 0x01B0,        //432
        CS_SEGMENT_DATA_STOPTIME                = 0x01B1,		 //433
		VCS_RECORD_DATA							= 0x01B2,		 //434
		CS_STAT_REQUEST							= 0x01B3,		 //435
		CS_CALLBACK_DATA						= 0x01B4,		 //436
		UPDATE_AGENT_INFO						= 0x01B5,		 //437
		RESET_USER_PASSWORD						= 0x01B6,		 //438
		CS_SHUTDOWN_TIMEOUT						= 0x01B7,		 //439
		/// <summary>
		/// 441 follows 439, so (MessageTypes)440 has no member and Enum.IsDefined returns false for
		/// it.
		/// </summary>
		STAT_GETAGENTSTAT						= 0x01B9,		 //441
		CS_CALL_DISCARDED						= 0x01BA,		 //442
		/// <summary>
		/// PDS codes start at 448 (0x1C0) and run without gaps up to 480. Several CS_ names, at
		/// 460, 461, 464, 466 and 470, are interleaved with them inside that span.
		/// </summary>
		PDS_OPEN_CAMPAIGN						= 0x01C0,		 //448
		PDS_CLOSE_CAMPAIGN						= 0x01C1,		 //449
		PDS_AGENT_LOGON							= 0x01C2,		 //450
		PDS_AGENT_LOGOFF						= 0x01C3,		 //451
		PDS_AGENT_STATE_CHANGE					= 0x01C4,		 //452
		PDS_CALL_FAILED							= 0x01C5,		 //453
		PDS_CALL_INITIATE						= 0x01C6,		 //454
		PDS_LINE_CONNECTED						= 0x01C7,		 //455
		PDS_FINISH_WRAPUP						= 0x01C8,		 //456
		PDS_TRUNKS_OPEN							= 0x01C9,		 //457
		PDS_AGENT_UNAVAILABLE_ACK				= 0x01CA,		 //458
		PDS_ENUMERATE_AGENTS					= 0x01CB,		 //459
		CS_VAD_TIMEOUT							= 0x01CC,		 //460
		CS_PREDICTIVE_TIMEOUT					= 0x01CD,		 //461
		PDS_UNAVAILABLE_GRANTED					= 0x01CE,		 //462
		PDS_NOW_UNAVAILABLE_GRANTED				= 0x01CF,		 //463
		CS_PDS_CALL_ABANDONED_TIMEOUT			= 0x01D0,		 //464
		PDS_KILL_CAMPAIGN						= 0x01D1,		 //465
		CS_LOG_PDS_DATA							= 0x01D2,		 //466
		PDS_START_IVR							= 0x01D3,        //467
		PDS_COMPLETE_IVR						= 0x01D4,        //468
		PDS_CALL_DISCONNECTED					= 0x01D5,		 //469
		CS_BEGIN_DIAL							= 0x01D6,        //470
		PDS_BEGIN_PREVIEW						= 0x01D7,        //471
		
		/// <summary>
		/// The PDS logon ack and nack (472, 473) are 22 and 23 above PDS_AGENT_LOGON (450), not
		/// next to it.
		/// </summary>
		PDS_AGENT_LOGON_ACK						= 0x01D8,        //472
		PDS_AGENT_LOGON_NACK					= 0x01D9,        //473
		PDS_AGENT_READY							= 0x01DA,        //474
		PDS_STARTUP_MSG							= 0x01DB,        //475
		PDS_AGENT_CAMPAIGN_ACTIVITIES			= 0x01DC,        //476
		
		PDS_CAMPAIGN_ACTIVITIES					= 0x01DD,        //477

		PDS_AGENT_REQUEST_UNAVAILABLE			= 0x01DE,        //478
		PDS_AGENT_UNAVAILABLE_NACK				= 0x01DF,        //479
		PDS_AGENT_RESERVED_FOR_CB				= 0x01E0,        //480

		/// <summary>
		/// These CF codes fill 481 to 494 without gaps, directly after the PDS run that ends at
		/// 480.
		/// </summary>
		CF_CONNECTION_AVAILABLE					= 0x01E1,		 //481
		CF_QUERY_COMPLETED						= 0x01E2,		 //482
		CF_INITIALIZE_CLIENT					= 0x01E3,		 //483
		CF_INITIALIZE_CLIENT_ACK				= 0x01E4,		 //484
		CF_REQUEST_PENDING						= 0x01E5,		 //485
		CF_REQUEST_NOTIFICATION					= 0x01E6,		 //486
		CF_REQUEST_TIMEOUT						= 0x01E7,		 //487
		CF_ERROR								= 0x01E8,		 //488
		CF_CONFIG_DATA							= 0x01E9,		 //489
		CF_NOTIFICATION_ACK						= 0x01EA,		 //490
		CF_PING									= 0x01EB,		 //491
		CF_INITIALIZE_REQUEST					= 0x01EC,		 //492
		CF_REQUEST_DELAY_TIMEOUT     			= 0x01ED,		 //493
		CF_SYNCHRONIZE_AD						= 0x01EE,		 //494

		/// <summary>
		/// The audit-trail codes take 496 to 498. The next member is LM_GETLICENSE at 500, so 495
		/// and 499 have no member.
		/// </summary>
		LS_AUDITTRAIL_MESSAGE					= 0x01F0,		 //496
		LS_AUDITTRAIL_QUERY						= 0x01F1,		 //497
		LS_AUDITTRAIL_ATTRIBUTES				= 0x01F2,		 //498
		LM_GETLICENSE							= 0x01F4,		 //500
		LM_LICENSE								= 0x01F5,		 //501
		LS_LICENSE_INFO							= 0x01F6,		 //502
		LS_LICENSE_INFO_LL						= 0x01F7,		 //503
		LS_PERSONNEL_LICENSE					= 0x01F8,		 //504

		/// <summary>
		/// Values 505 to 519 have no member. License release sits at 520, away from LM_GETLICENSE
		/// (500) and LM_LICENSE (501).
		/// </summary>
		LM_RELEASE_LICENSE						= 0x0208,		 //520
		CF_PASSWORD_CHANGE						= 0x0209,		 //521
		CF_PASSWORD_CHANGE_ACK					= 0x020A,		 //522
		CF_PASSWORD_CHANGE_NACK					= 0x020B,		 //523
		AGENT_NAK_PASSWORD_CHANGE				= 0x020C,		 //524
		
		/// <summary>
		/// This ack sits at 531, far from CS_LOG_MESSAGE at 172. Values 525 to 530 have no member.
		/// </summary>
		CS_LOG_MESSAGE_ACK						= 0x0213,		 //531
		CS_CALL_QUEUE_HISTORY					= 0x0214,		 //532

		/// <summary>
		/// MCS codes start at 0x230 (560). The gap 533 to 559 has no member.
		/// </summary>
		MCS_MESSAGE_CHECK_FOR_ALIVE				= 0x0230,		 //560
		MCS_MESSAGE_CHECK_FOR_ALIVE_ACK			= 0x0231,		 //561

		/// <summary>
		/// This CS_LOG_ code sits between two MCS pairs at 562, so MCS names do not form one
		/// unbroken range from 560 to 571.
		/// </summary>
		CS_LOG_MediaData_MCS					= 0x0232,		 //562

		MCS_EXTERNAL_HANGUP						= 0x0233,		 //563
		MCS_EXTERNAL_HANGUP_ACK					= 0x0234,		 //564
		MCS_AGED_CALLARRIVAL					= 0x0235,		 //565
		MCS_MSG_RECORD_EMAIL_END				= 0x0236,		 //566
        MCS_INT_TENANT_REMOVED                  = 0x0237,        //567
        MCS_INT_TENANT_MS_RELATION_CONFIGURATION_UPDATE = 0x0238,       //568
        /// <summary>
        /// CMS_PING_ACTIVE (569) falls inside the MCS run. The run ends with MCS_SHUTDOWN at 571,
        /// and 572 to 575 have no member.
        /// </summary>
        CMS_PING_ACTIVE                         = 0x0239,       //569
        MCS_TENANT_CLEANUP_COMPLETED			= 0x023A,		 //570
        MCS_SHUTDOWN                            = 0x023B,        //571

        /// <summary>
        /// CS_PING and ADMIN_PING (576, 577) start the 0x240 block. It runs without gaps to 589
        /// (0x24D).
        /// </summary>
        CS_PING									= 0x0240,	//576
		ADMIN_PING								= 0x0241,	//577

		CS_AGENT_CALL_CONTROL					= 0x0242,	//578
		
		CS_START_VIDEO							= 0x0243,	//579

		CS_CALLS_IN_PROGRESS					= 0x0244,	//580

		CS_OPTIONAL_PARAMETER					= 0x0245,	//581
		
		AIS_AGENT_CAMPAIGN_PARTICIPATION		= 0x0246,	//582

		CS_LINK_WITH_EXTERNAL_SYSTEM			= 0x0247,	//583

		AIS_AGENT_CALLOUT_PENDING				= 0x0248,	//584

		/// <summary>
		/// This start and stop pair is adjacent (585, 586), as are the other recording pairs:
		/// ACOM_MS at 254 and 255, RTP at 335 and 336, and RTP_CONFERENCE at 672 and 673.
		/// </summary>
		CS_START_RECORDING						= 0x0249,	//585
		CS_STOP_RECORDING						= 0x024A,	//586
		PDS_REQUEST_AGENT_LOGON					= 0x024B,   //587
		LIST_OF_AGENTS							= 0x024C,	//588
		AIS_AGENT_LOGON							= 0x024D,	//589

		/// <summary>
		/// Only 592 and 593 are used in the 0x250 block. The next member is at 608 (0x260).
		/// </summary>
		CS_CALL_MEDIA_INFO						= 0x0250,	//592
		CS_CALL_CSA_INFO						= 0x0251,	//593

		/// <summary>
		/// Conference logging and status codes run 608 to 627 without gaps.
		/// </summary>
		CS_LOG_CONFERENCE						= 0x0260,	//608
		CS_LOG_CONF_PARTICIPANT					= 0x0261,	//609
		CS_LOG_WHISPEREE						= 0x0262,	//610
		CS_CAMP_ON_MONITOR						= 0x0263,	//611
		CS_CAMP_OFF_MONITOR						= 0x0264,	//612
		CS_CONFERENCE_STATUS					= 0x0265,	//613
		AGENT_CALL_INFO							= 0x0266,	//614
		CS_STARTUP_MSG							= 0x0267,	//615
		CS_CONFERENCE_CALLID_INFO				= 0x0268,	//616
		CS_PARTICIPANTSTATETIMEOUT				= 0x0269,	//617
		/// <summary>
		/// The participant hangup codes keep the request, ack, nack order at 618, 619 and 620.
		/// </summary>
		CS_CONFERENCE_HANGUP_PARTICIPANTS		= 0x026A,	//618
		CS_CONFERENCE_HANGUP_PARTICIPANTS_ACK	= 0x026B,	//619
		CS_CONFERENCE_HANGUP_PARTICIPANTS_NAK	= 0x026C,	//620		
		CS_LOG_PDS_CALLOUT_DATA					= 0x026D,	 //621
		CS_LOG_PLAY_PROMPT_DATA					= 0x026E,	 //622
		FINALIZE_TTS_CONF						= 0x026F,	 //623		
		CS_LOG_MediaData_Email					= 0x0270,	 //624	
        CS_LOG_MediaData_Callback               = 0x0271,        //625
		CS_LOG_MediaData_VoiceMail				= 0x0272,	 //626
		CS_LOG_Transfer_To_System				= 0x0273,	 //627
		
		/// <summary>
		/// These RTP conference recording codes (672 to 676) lie above RTP_LAST_MESSAGE (351),
		/// outside the RTP block that member closes.
		/// </summary>
		RTP_CONFERENCE_START_RECORDING			= 0x02A0,	 //672	
		RTP_CONFERENCE_STOP_RECORDING			= 0x02A1,	 //673	
		RTP_CONFERENCE_RESUME_RECORDING			= 0x02A2,	 //674	
		RTP_CONFERENCE_PAUSE_RECORDING			= 0x02A3,	 //675
		RTP_CONNECTION_MASK_DIGITS				= 0x02A4,	 //676

		/// <summary>
		/// Pull requests form triplets: AGENT_PULL_ITEM at 688 to 690 and AGENT_PULL_OUTGOING_ITEM
		/// at 698 to 700. The KCO logon triplet at 695 to 697 sits between them.
		/// </summary>
		AGENT_PULL_ITEM							= 0x02B0,	 //688
		AGENT_PULL_ITEM_ACK						= 0x02B1,	 //689
		AGENT_PULL_ITEM_NACK					= 0x02B2,	 //690
		CS_PULL_EMAIL							= 0x02B3,	 //691
		CS_PRE_SENT_EMAIL						= 0x02B4,	 //692
		CS_POSTSCRIPTCOMPLETED					= 0x02B5,	 //693
		/// <summary>
		/// The ack for AGENT_UNAVAILABLE (20) is 694, and AGENT_UNAVAILABLE_NACK is 4191. The three
		/// related codes are spread across the whole range.
		/// </summary>
		AGENT_UNAVAILABLE_ACK					= 0x02B6,	 //694
		AGENT_KCO_LOGON							= 0x02B7,	 //695
		AGENT_KCO_LOGON_ACK						= 0x02B8,	 //696
		AGENT_KCO_LOGON_NACK					= 0x02B9,	 //697
		AGENT_PULL_OUTGOING_ITEM				= 0x02BA,	 //698
		AGENT_PULL_OUTGOING_ITEM_ACK			= 0x02BB,	 //699
		AGENT_PULL_OUTGOING_ITEM_NACK			= 0x02BC,	 //700

		CS_LICENSE_TIMER						= 0x02C0,	 //704

		/// <summary>
		/// The DPS codes take 720 to 722. The next member starts the VMS block at 736 (0x2E0).
		/// </summary>
		DPS_PING								= 0x02D0,	 //720
		DPS_AGENT_MEDIA_CONNECT					= 0x02D1,	 //721
		LOGON_CONNECTION_FAILED					= 0x02D2,	 //722

		/// <summary>
		/// VMS and voicemail codes run 736 to 755 without gaps.
		/// </summary>
		VMS_REQUEST_AIS_INFO					= 0x02E0,	 //736
		VMS_RESPONSE_AIS_INFO					= 0x02E1,	 //737
		VMS_NEW_VOICEMAIL						= 0x02E2,	 //738
		AIS_NEW_VOICEMAIL						= 0x02E3,	 //739
		VMS_CHECK_NEW_VOICEMAIL					= 0x02E4,	 //740
		CS_CALLER_MEDIA_DATA					= 0x02E5,	 //741
		/// <summary>
		/// Add and remove subscription each form a request, ack, nack triplet (742 to 744 and 745
		/// to 747).
		/// </summary>
		VMS_ADD_MAILBOX_SUBSCRIPTION			= 0x02E6,	 //742
		VMS_ADD_MAILBOX_SUBSCRIPTION_ACK		= 0x02E7,	 //743
		VMS_ADD_MAILBOX_SUBSCRIPTION_NACK		= 0x02E8,	 //744
		VMS_REMOVE_MAILBOX_SUBSCRIPTION			= 0x02E9,	 //745
		VMS_REMOVE_MAILBOX_SUBSCRIPTION_ACK		= 0x02EA,	 //746
		VMS_REMOVE_MAILBOX_SUBSCRIPTION_NACK	= 0x02EB,	 //747
		VMS_REMOVE_SUBSCRIPTION					= 0x02EC,	 //748
		VMS_CHECK_VOICEMAIL_STATUS				= 0x02ED,	 //749
		VMS_VOICEMAIL_STATUS					= 0x02EE,	 //750
		VMS_STARTED								= 0x02EF,	 //751
		LEAVE_VOICEMAIL							= 0x02F0,	 //752
		MS_LEAVE_VOICEMAIL_CONTINUE				= 0x02F1,	 //753
		LEAVE_VOICEMAIL_ACK						= 0x02F2,	 //754
		LEAVE_VOICEMAIL_NACK					= 0x02F3,	 //755

		/// <summary>
		/// This block starts at 769, so 768 (0x300) has no member. It runs to 777.
		/// </summary>
		PDS_CALL_PENDING_ROUTE					= 0x0301,    //769	
		PDS_REQUEST_UNAVAILABLE_NOTICED         = 0x0302,    //770  
		PDS_AGENT_MOVE_CAMPAIGN                 = 0x0303,    //771  
		PDS_AGENT_REQUEST_LOGOFF                = 0x0304,    //772  
		PDS_RELEASE_TIMEDOUT_CALL               = 0x0305,    //773 
		PDS_SUSPEND_CAMPAIGN                    = 0x0306,    //774	
		PDS_RESUME_CAMPAIGN                     = 0x0307,    //775		
		AGENT_RESUME                            = 0x0308,    //776
		AGENT_SUSPEND                           = 0x0309,    //777

        /// <summary>
        /// This nack sits at 784, far from CS_BEGIN_DIAL at 470. The two values are not linked by
        /// any fixed offset.
        /// </summary>
        PDS_BEGIN_DIAL_NACK                     = 0x0310,    //784
        PDS_DELAY_NOTIFICATION                  = 0x0311,    //785


		/// <summary>
		/// In this group the nack (849) is numbered before the ack (850), unlike the ack-then-nack
		/// order used in most triplets.
		/// </summary>
		CS_KCO_BEEP						= 0x0350,	 //848
		CS_KCO_BEEP_NACK				= 0x0351,	 //849
		CS_KCO_BEEP_ACK					= 0x0352,	 //850
		CS_KCO_BEEP_COMPLETED			= 0x0353,	 //851

		/// <summary>
		/// 0x400 is 1024. Values from 852 up to 1023 have no member.
		/// </summary>
		CS_CHAT_TIMEOUT				= 0x0400,	 //1024
		CS_TYPING					= 0x0401,	 //1025
		CS_RELASETYPING				= 0x0402,	 //1026
		CS_LOG_MediaData_Chat		= 0x0403, 	 //1027

		/// <summary>
		/// From here some entries are written without column alignment, but the values follow the
		/// same hexadecimal numbering.
		/// </summary>
		USER_COMMAND=0x0500, //1280
		USER_COMMAND_RESULT=0x0501, //1281
		/// <summary>
		/// Pause and resume each have a nack one above the request (1282 and 1283, 1284 and 1285).
		/// Their timeouts follow at 1290 and 1291.
		/// </summary>
		REQUEST_PAUSE=0x0502, //1282
		REQUEST_PAUSE_NACK=0x0503, //1283
		REQUEST_RESUME=0x0504, //1284
		REQUEST_RESUME_NACK=0x0505, //1285
		/// <summary>
		/// Each client ack is its notice plus 2: CF_CLIENTPAUSED 1286 gives 1288, and
		/// CF_CLIENTRESUMED 1287 gives 1289.
		/// </summary>
		CF_CLIENTPAUSED=0x0506, //1286
		CF_CLIENTRESUMED=0x0507, //1287
		CF_CLIENTPAUSED_ACK=0x0508, //1288
		CF_CLIENTRESUMED_ACK=0x0509, //1289
		REQUEST_PAUSE_TIMEOUT=0x050A, //1290		
		REQUEST_RESUME_TIMEOUT = 0x050B, //1291

        /// <summary>
        /// This is the only member between 1292 and 1535.
        /// </summary>
        IPC_CONNECTION_LOST = 0x05A0,// 1440

		/// <summary>
		/// ECHO, ECHO_ACK and ECHO_TIMEOUT take 1536 to 1538. MS_WCF_GENERALSERVICE_ECHO at 1952 is
		/// a separate value.
		/// </summary>
		ECHO						= 0x0600,  //1536
		ECHO_ACK					= 0x0601,  //1537
		ECHO_TIMEOUT				= 0x0602,  //1538
		
        /// <summary>
        /// The GSF notices take 1664 to 1669 and the CFS pair takes 1712 and 1713. The span between
        /// them has no member.
        /// </summary>
        GSF_NET_CONFIG_ARRIVED=0x0680, //1664
        GSF_NET_PROFILE_UPDATE_POLICY=0x0681, //1665
        GSF_NET_PROFILE_PARAMETERS_UPDATE_POLICY=0x0682, //1666
        GSF_NET_ADDRESSING_INSTANCES_UPDATE_POLICY=0x0683, //1667
        GSF_NET_PROFILE_TENANTS_UPDATE_POLICY=0x0684, //1668
        GSF_NET_TENANT_CHANGE_NOTIFICATION=0x0685, //1669
        CFS_NET_CONFIG_REQUEST_COMPLETION=0x06B0, //1712
        CFS_NET_SEND_DELAYED_CONFIG_REQUESTS=0x06B1, //1713
 
		
		MS_TASKS_TIMEOUT = 0x0700, //1792
		MS_TASKS_CHECKPOINT = 0x0701, //1793
		MS_TASK_TIMEOUT = 0x0702, //1794

        /// <summary>
        /// The MS tenant, folder and notification codes run from 1808 (0x710) and continue up to
        /// 1837.
        /// </summary>
        MS_TENANT_EXISTENCE_CONTINUE = 0x0710, // 1808
        MS_TENANT_CHANGE_NOTIFICATION = 0x0711, // 1809
        MS_TENANT_UPDATE_POLICY = 0x0712, //1810
        MS_TENANT_UPDATE_POLICY_CONTINUE = 0x0713, //1811
        MS_TENANT_RELATION_NOTIFICATION = 0x0714, //1812

        MS_MCS_ADDRESSING_NOTIFICATION = 0x0715, //1813
        MS_MSR_TENANT_RELATION_NOTIFICATION = 0x0716, //1814
        MS_MSR_CHANGE_NOTIFICATION = 0x0717, //1815
        MS_TENANT_MCS_CHANGE_NOTIFICATION = 0x0718,  //1816

        MS_FOLDER_EXISTENCE_CONTINUE = 0x0719, //1817
        /// <summary>
        /// Lower-case hexadecimal digits do not change the value: 0x071a is 0x071A, 1818.
        /// </summary>
        MS_FOLDER_CHANGE_NOTIFICATION = 0x071a, //1818
        MS_FOLDER_UPDATE_POLICY = 0x071b, //1819
        MS_TENANT_EXISTENCE_REQUEST = 0x071c, //1820

        MS_FOLDER_DELETE_CONTINUE = 0x071d, //1821

        /// <summary>
        /// 1822 (0x071E) has no member. This line resumes the run at 1823.
        /// </summary>
        MS_CFM_CHANGE_NOTIFICATION = 0x071f, //1823
        MS_FOLDER_PARAMETER_CHANGE_NOTIFICATION = 0x0720, //1824
        MS_PROFILE_CHANGE_NOTIFICATION = 0x0721, //1825

        MS_MAILBOX_CHANGE_NOTIFICATION = 0x0722, //1826
        MS_MAILBOX_PARAMETER_CHANGE_NOTIFICATION = 0x0723, //1827

        MS_MAILBOX_FOLDERS_CHANGE_NOTIFICATION = 0x0724, //1828
        MS_ITEMS_DELETED = 0x0725,  //1829
        MS_TENANT_PARAMETER_CHANGE_NOTIFICATION = 0x0726, //1830
        MS_ITEMS_MOVED = 0x0727, //1831

        MS_FOLDER_GROUP_CHANGE_NOTIFICATION = 0x0728, //1832
        MS_FOLDER_QUEUE_CHANGE_NOTIFICATION = 0x0729, //1833

        MS_ARCHIVE_MSR_CHANGE_NOTIFICATION = 0x072A, //1834
        MS_SCHEDULED_POLICY_CHANGE_NOTIFICATION = 0x072B, //1835
        MS_ACTIVE_MSR_SCHEDULED_POLICY_CHANGE_NOTIFICATION = 0x072C, //1836
        MS_ACTIVE_MSR_ARCHIVE_MSR_CHANGE_NOTIFICATION = 0x072D, //1837


		/// <summary>
		/// 0x072E and 0x072F (1838, 1839) have no member before MS_STARTUP at 1840.
		/// </summary>
		MS_STARTUP = 0x0730, //1840
		MS_INFO_AND_ASSIGNED_TENANTS = 0x0731, //1841
		MS_TENANT_INFO = 0x0732, //1842
		MS_MSR_DATABASE_ID = 0x0733, //1843
		MS_MSR_INFO = 0x0734, //1844
        MS_COLLECT_TENANT_ITEMS = 0x0735,  //1845
        MS_COLLECT_TENANT_ITEMS_TIMEOUT = 0x0736,	//1846

        MS_UPDATE_TENANT_MCS_LIST = 0x0737, //1847

        MS_ITEMS_REVIVAL_START = 0x0738, //1848
        MS_ITEMS_REVIVAL_END = 0x0739, //1849

        MS_MCS_STATUP_CONTINUE = 0x073A, //1850

        MS_MEDIA_OPERATIONAL = 0x073B, //1851

        
        /// <summary>
        /// Values 1852 to 1855 (0x073C to 0x073F) have no member before this response at 1856.
        /// </summary>
        MS_CHANGE_ITEM_STATE_RESPONSE = 0x0740,  //1856
        MS_LOAD_CONTRACT = 0x0741, //1857
        MS_LOAD_CONTRACT_RESPONSE = 0x0742,  //1858
        MS_MOVE_ITEM_AND_CHANGE_STATE_CONTINUE = 0x0743, //1859
        MS_CHANGE_ITEMS_STATE_RESPONSE = 0x0744, // 1860

        MS_DEFER_ITEM_CONTINUE = 0x0745, //1861
        MS_AGENT_PULL_ITEM_CONTINUE = 0x0746,  //1862

        MS_COLLECT_AGED_ITEMS = 0x0747, //1863
        MS_AGED_ARRIVAL_TIMEOUT = 0x0748, //1864

		MS_COLLECT_OUTGOING_ITEMS = 0x0749, //1865
		MS_OUTGOING_SENDING_TIMEOUT = 0x074A, //1866

		MS_REVERT_PULL_ITEM_CONTINUE = 0x074B, //1867

		/// <summary>
		/// The callback codes run 1872 to 1884. The last four of them are written with three-digit
		/// literals further down.
		/// </summary>
		MS_COLLECT_CALLBACK_ITEMS = 0x0750, //1872
		MS_QUEUE_CALLBACK_ITEMS = 0x0751, //1873
		MS_QUEUE_OBSOLETE_PENDING_CALLBACK_ITEMS = 0x0752, //1874
		MS_CALLBACK_ARRRIVAL_TIMEOUT = 0x0753, //1875
		MS_SEND_EXPIRED_CALLBACK_ITEMS = 0x0754, //1876
		MS_CALLBACK_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x0755, //1877
		MS_CREATE_CALLBACK_CONTINUE = 0x0756, //1878
		MS_GET_PERSONAL_DEFFERED_ITEMS_CONTINUE = 0x0757, //1879
		MS_GET_GROUP_DEFFERED_ITEMS_CONTINUE = 0x0758, //1880

        /// <summary>
        /// The short literals 0x759 to 0x75C are the same as 0x0759 to 0x075C, that is, 1881 to
        /// 1884.
        /// </summary>
        SCHEDULE_CALLBACK = 0x759,  //1881
		MS_SCHEDULE_CALLBACK_CONTINUE = 0x75A,  //1882
		MS_CALLBACK_PULL_ARRIVAL_TIMEOUT = 0x75B, //1883
		MS_CALLBACK_PULL_MANAGED_ARRRIVAL_TIMEOUT = 0x75C, //1884

		/// <summary>
		/// The email codes take 1888 to 1906 without gaps. The voicemail pull timeouts at 1901 and
		/// 1902 sit inside this run.
		/// </summary>
		MS_COLLECT_EMAIL_ITEMS = 0x0760, //1888
		MS_QUEUE_EMAIL_ITEMS = 0x0761, //1889
		MS_QUEUE_OBSOLETE_PENDING_EMAIL_ITEMS = 0x0762, //1890
		MS_EMAIL_ARRRIVAL_TIMEOUT = 0x0763, //1891
		MS_SEND_EMAIL_ITEMS = 0x0764, //1892
		MS_CREATE_OUTGOING_ITEM_CONTINUE = 0x0765, //1893
		MS_SEND_OUTGOING_ITEM_CONTINUE = 0x0766, //1894
		MS_DISCARD_OUTGOING_ITEM_CONTINUE = 0x0767, //1895
		MS_EMAIL_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x0768, //1896
		MS_EMAIL_PULL_ARRRIVAL_TIMEOUT = 0x0769, //1897
		MS_EMAIL_PULL_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x076A, //1898
		MS_EMAIL_PULL_MANAGED_ARRRIVAL_TIMEOUT = 0x076B, //1899
		MS_EMAIL_PULL_MANAGED_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x076C, //1900

		MS_VOICEMAIL_PULL_MANAGED_ARRRIVAL_TIMEOUT = 0x076D, //1901
		MS_VOICEMAIL_PULL_MANAGED_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x076E, //1902
		MS_EMAIL_CALL_INITIATION_RESPONSE = 0x076F, //1903
		MS_VOICEMAIL_CALL_INITIATION_RESPONSE = 0x0770, //1904
		MS_COLLECT_MAILBOX_EMAIL_ITEMS = 0x0771, //1905

		MS_PULL_OUTGOING_ITEM_CONTINUE = 0x0772, //1906

		/// <summary>
		/// The voicemail codes take 1920 to 1927 (0x780 to 0x787).
		/// </summary>
		MS_COLLECT_VOICEMAIL_ITEMS = 0x0780, //1920
		MS_QUEUE_VOICEMAIL_ITEMS = 0x0781, //1921
		MS_QUEUE_OBSOLETE_PENDING_VOICEMAIL_ITEMS = 0x0782, //1922
		MS_VOICEMAIL_ARRIVAL_TIMEOUT = 0x0783, //1923
		MS_SEND_VOICEMAIL_ITEMS = 0x0784, //1924
		MS_VOICEMAIL_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x0785, //1925
		MS_VOICEMAIL_PULL_ARRIVAL_TIMEOUT = 0x0786, //1926
		MS_VOICEMAIL_PULL_ARRRIVAL_TIMEOUT_REQUEST_CONTINUE = 0x0787, //1927

		/// <summary>
		/// Each MS_WCF service starts on a multiple of 16: 0x7A0, 0x7B0, 0x7C0, 0x7D0 and 0x7E0,
		/// that is, 1952, 1968, 1984, 2000 and 2016.
		/// </summary>
		MS_WCF_GENERALSERVICE_ECHO = 0x07A0, //1952
		MS_WCF_CALLBACKSERVICE_SCHEDULE = 0x07B0, //1968
		MS_WCF_EMAILSERVICE_GETITEM = 0x07C0, //1984
		MS_WCF_EMAILSERVICE_SEND_FULL_EMAIL_DATA = 0x07C1, //1985
		MS_WCF_EMAILSERVICE_UPDATEITEM = 0x07C2, //1986
		MS_WCF_EMAILSERVICE_UPDATEITEM_CONTINUE = 0x07C3, //1987

		MS_WCF_VOICEMAILSERVICE_GETMEDIA = 0x07D0, //2000
		MS_WCF_VOICEMAILSERVICE_SENDMEDIA = 0x07D1, //2001
		MS_WCF_VOICEMAILSERVICE_PROCESSMEDIA = 0x07D2, //2002

        MS_WCF_ATTACHMENTSERVICE_GETATTACHMENTCONTENT = 0x07E0, //2016
        MS_WCF_ATTACHMENTSERVICE_SEND_ATTACHMENT_CONTENT = 0x07E1, //2017
        MS_WCF_ATTACHMENTSERVICE_ADD_ATTACHMENT = 0x07E2, //2018
        MS_WCF_ATTACHMENTSERVICE_REMOVE_ATTACHMENT = 0x07E3, //2019
        MS_WCF_ATTACHMENTSERVICE_ADD_ATTACHMENT_RESULT = 0x07E4, //2020
        MS_WCF_ATTACHMENTSERVICE_REMOVE_ATTACHMENT_RESULT = 0x07E5, //2021

        /// <summary>
        /// The item get, delete and move codes (2022 to 2027) continue right after the attachment
        /// codes. They share the 0x7E0 block rather than starting one of their own.
        /// </summary>
        MS_WCF_GET_ITEMS = 0x07E6, //2022
        MS_WCF_GET_ITEMS_CONTINUE = 0x07E7, //2023

        /// <summary>
        /// 0x7E8 is 0x07E8, or 2024. The leading zero only pads the literal.
        /// </summary>
        MS_WCF_DELETE_ITEMS = 0x7E8, //2024
        MS_WCF_DELETE_ITEMS_CONTINUE = 0x7E9, //2025

        MS_WCF_MOVE_ITEMS = 0x7EA, //2026
        MS_WCF_MOVE_ITEMS_CONTINUE = 0x7EB, //2027

        MS_WCF_TENANTSERVICE_GET_FOLDER_STRUCTURE = 0x7EC,  //2028
        MS_WCF_TENANTSERVICE_GET_FOLDER_STRUCTURE_RESULT = 0x7ED,  //2029
        MS_WCF_GENERALSERVICE_GET_EVENTS = 0x7EE,  //2030
        MS_WCF_GENERALSERVICE_GET_EVENTS_RESPONSE = 0x7EF,  //2031

        /// <summary>
        /// DELETE_FOLDERS and its result (2032, 2033) close the values below 0x800, where the
        /// contract codes begin.
        /// </summary>
        DELETE_FOLDERS = 0x7F0,  //2032
        DELETE_FOLDERS_RESULT = 0x7F1,  //2033
        
        /// <summary>
        /// Contract codes from 0x800 are declared out of numeric order. 0x810 and 0x81A to 0x81F
        /// come before 0x812 to 0x818. That is harmless because every value is explicit, but check
        /// the whole block for an unused value before adding one.
        /// </summary>
        CALLER_INFO_CONTRACT = 0x800,//2048
		ORIGINATING_CALLINFO_CONTRACT = 0x801,//2049
		SKILLS_LIST_CONTRACT = 0x802,//2050
		EMAIL_ADDRESS_CONTRACT = 0x803,//2051
		EMAIL_SENDER_CONTRACT = 0x804,//2052
		EMAIL_FROM_CONTRACT = 0x805,//2053
		EMAIL_TO_CONTRACT = 0x806,//2054
		/// <summary>
		/// CisEventIItemData in the closing section is defined as this member, so both names are
		/// 2055.
		/// </summary>
		ORIGINATING_ITEM_DATA_CONTRACT=0x807,//2055
		FROM_LIST_CONTRACT=0x808,//2056
		SUPPORT_STAFF_EMAIL_CONTRACT=0x809,//2057
		OPTIONAL_PARAMETERS_LIST_CONTRACT=0x80A,//2058
		OPTIONAL_PARAMETER_CONTRACT=0x80B,//2059
		TEAMS_LIST_CONTRACT=0x80C,//2060
		ITEM_AGENT_TAGGING_CONTRACT=0x80D,//2061
		ITEM_TAGGING_CONTRACT=0x80E, //2062
        /// <summary>
        /// 0x811 (2065) and 0x819 (2073) have no member in this contract block.
        /// </summary>
        EMAIL_CALL_PART_CONTRACT = 0x810, //2064
        EMAIL_CALL_PARTS_LIST_CONTRACT = 0x81A, //2074
        ITEMS_LIST_CONTRACT = 0x81B, //2075
        /// <summary>
        /// 0X81C with an upper-case X is the same literal form as 0x81C, 2076.
        /// </summary>
        MESSAGE_CALL_INFO_CONTRACT = 0X81C, //2076
        ITEM_STATE_INFO_CONTRACT = 0x81D, //2077
        MESSAGE_ITEM_INFO_CONTRACT = 0x81E, //2078
        OPTIONAL_PARAMETERS_DATA_CONTRACT = 0x81F, //2079
        
        /// <summary>
        /// This block fills 2066 to 2072, inside the gap between EMAIL_CALL_PART_CONTRACT (2064)
        /// and EMAIL_CALL_PARTS_LIST_CONTRACT (2074). CisEventIAgentInfo refers to this member.
        /// </summary>
        PULLING_AGENT_INFO_CONTRACT = 0x812, //2066
		MESSAGE_ROUTING_INFO_CONTRACT = 0x813, //2067
		EMAIL_CC_CONTRACT = 0x814, //2068
		LOCALIZATION_PARAMS_CONTRACT = 0x815,  //2069
		FOLDERS_LIST_CONTRACT = 0x816,  //2070
		EMAIL_BCC_CONTRACT = 0x817, //2071
        EMAIL_REPLY_TO_CONTRACT = 0x818, //2072
		
        /// <summary>
        /// The timeout codes take 2080 to 2082 (0x820 to 0x822), directly above the contract block
        /// that ends at 2079.
        /// </summary>
        TIMEOUT_HANDLER = 0x820, //2080
        TIMEOUTS_CALL_IDENTIFIER = 0x821, //2081
        TRACK_ITEM_STATE_CHANGE = 0x822, //2082

		/// <summary>
		/// The ack and nack are the state change plus 1 and plus 2 (2145, 2146).
		/// </summary>
		CHANGE_ITEM_STATE						= 0x860,	//2144
		ITEM_STATE_CHANGE_ACK					= 0x861,	//2145
		ITEM_STATE_CHANGE_NACK					= 0x862,	//2146
		MESSAGE_SCRIPT_COMPLETED				= 0x863,	//2147
        CALL_ARRIVAL_SCRIPT_COMPLETED           = 0x864,  //2148
        ITEM_MEDIA_CONNECTED					= 0x865,	//2149
        MOVE_ITEM_AND_CHANGE_STATE              = 0x866, //2150
        DELETE_ITEM                             = 0x867, //2151
        DELETE_ITEM_ACK                         = 0x868, //2152
        DELETE_ITEM_NAK                         = 0x869, //2153
		EMAIL_CALL_INITIATION					= 0x86A, //2154
		EMAIL_CALL_INITIATION_ACK				= 0x86B, //2155
		EMAIL_CALL_INITIATION_NACK				= 0x86C, //2156

        VOICEMAIL_CALL_INITIATION               = 0x86D, //2157
        VOICEMAIL_CALL_INITIATION_ACK           = 0x86E, //2158
        VOICEMAIL_CALL_INITIATION_NACK			= 0x86F, //2159

        /// <summary>
        /// Each forward code is its reply code plus 16. CREATE_REPLY_ITEM 0x870 matches
        /// CREATE_FORWARD_ITEM 0x880, and EMAIL_CALL_REPLY_NACK 0x87A matches
        /// EMAIL_CALL_FORWARD_NACK 0x88A. All eleven pairs follow this rule.
        /// </summary>
        CREATE_REPLY_ITEM						= 0x870, // 2160
        CREATE_REPLY_ITEM_ACK                   = 0x871, // 2161
        CREATE_REPLY_ITEM_NACK                  = 0x872, // 2162
        DISCARD_REPLY_ITEM						= 0x873, // 2163
        DISCARD_REPLY_ITEM_ACK					= 0x874, // 2164
        DISCARD_REPLY_ITEM_NACK					= 0x875, // 2165
        SEND_REPLY_ITEM							= 0x876, // 2166
        SEND_REPLY_ITEM_ACK						= 0x877, // 2167  
        SEND_REPLY_ITEM_NACK					= 0x878, // 2168
		EMAIL_CALL_REPLY_ACK					= 0x879, // 2169
		EMAIL_CALL_REPLY_NACK					= 0x87A, // 2170

			
		CREATE_FORWARD_ITEM						= 0x880, // 2176
        CREATE_FORWARD_ITEM_ACK                 = 0x881, // 2177
        CREATE_FORWARD_ITEM_NACK                = 0x882, // 2178
        DISCARD_FORWARD_ITEM					= 0x883, // 2179
        DISCARD_FORWARD_ITEM_ACK				= 0x884, // 2180
        DISCARD_FORWARD_ITEM_NACK				= 0x885, // 2181
        SEND_FORWARD_ITEM						= 0x886, // 2182
        SEND_FORWARD_ITEM_ACK					= 0x887, // 2183
        SEND_FORWARD_ITEM_NACK					= 0x888, // 2184
		EMAIL_CALL_FORWARD_ACK					= 0x889, // 2185
        EMAIL_CALL_FORWARD_NACK					= 0x88A, // 2186

        /// <summary>
        /// This code takes 0x88B, the value after the forward block, rather than a new 16-aligned
        /// block.
        /// </summary>
        COPY_ITEM_AND_CHANGE_STATE              = 0x88B, // 2187

		
		/// <summary>
		/// Begin and cancel transfer form triplets at 2192 to 2194 and 2195 to 2197. END_TRANSFER
		/// has its ack and nack at 2200 and 2201.
		/// </summary>
		AGENT_BEGIN_TRANSFER					= 0x890, // 2192
		AGENT_BEGIN_TRANSFER_ACK				= 0x891, // 2193
		AGENT_BEGIN_TRANSFER_NACK				= 0x892, // 2194
		AGENT_CANCEL_TRANSFER					= 0x893, // 2195
		AGENT_CANCEL_TRANSFER_ACK				= 0x894, // 2196
		AGENT_CANCEL_TRANSFER_NACK				= 0x895, // 2197
		TRANSFER_PENDING						= 0x896, // 2198
		END_TRANSFER							= 0x897, // 2199
		END_TRANSFER_ACK						= 0x898, // 2200
		END_TRANSFER_NACK						= 0x899, // 2201
		TRANSFER_REFUSAL						= 0x89A, // 2202
		TRANSFER_TO_SYSTEM						= 0x89B, // 2203
		END_TRANSFER_TO_SYSTEM					= 0x89C, // 2204

        /// <summary>
        /// CHANGE_ITEMS_STATE (2205) is a separate value from CHANGE_ITEM_STATE (2144). The plural
        /// and singular names do not alias each other.
        /// </summary>
        CHANGE_ITEMS_STATE                      = 0x89D, //2205

        ITEMS_STATE                             = 0x89E, //2206

        GET_ITEMS_STATE                         = 0x89F, //2207

        AGENT_INIT_WRAPUP						= 0x8A0, //2208
        AGENT_DESTRUCT_CALL                     = 0x8A1, //2209


		/// <summary>
		/// Defer and end-defer each form a request, ack, nack triplet (2224 to 2226 and 2227 to
		/// 2229).
		/// </summary>
		DEFER_ITEM								= 0x8B0, // 2224
		DEFER_ITEM_ACK							= 0x8B1, // 2225  
		DEFER_ITEM_NACK							= 0x8B2, // 2226
		END_DEFER_ITEM							= 0x8B3, // 2227
		END_DEFER_ITEM_ACK						= 0x8B4, // 2228
		END_DEFER_ITEM_NACK						= 0x8B5, // 2229

		/// <summary>
		/// The pull codes pair each request with a nack at the next value: 2240 and 2241, then 2242
		/// and 2243.
		/// </summary>
		PULL_ARRIVAL							= 0x8C0, // 2240
		PULL_ARRIVAL_NACK						= 0x8C1, // 2241
		PULL_MANAGED_ITEM						= 0x8C2, // 2242
		PULL_MANAGED_ITEM_NACK					= 0x8C3, // 2243


		AGEING_ARRIVAL							= 0x8D0, // 2256
		AGEING_ARRIVAL_NACK						= 0x8D1, // 2257
		MOVE_AGED_ITEM_AND_CHANGE_STATE			= 0x8D2, // 2258
		MOVE_AGED_ITEM_AND_CHANGE_STATE_ACK		= 0x8D3, // 2259
		MOVE_AGED_ITEM_AND_CHANGE_STATE_NACK	= 0x8D4, // 2260


		/// <summary>
		/// Each record code is followed by its ack and nack: email at 2272, voicemail at 2275 and
		/// outgoing email at 2278.
		/// </summary>
		RECORD_EMAIL							= 0x8E0, //2272
        RECORD_EMAIL_ACK						= 0x8E1, //2273
        RECORD_EMAIL_NACK						= 0x8E2, //2274
		RECORD_VOICEMAIL						= 0x8E3, //2275
        RECORD_VOICEMAIL_ACK					= 0x8E4, //2276
        RECORD_VOICEMAIL_NACK					= 0x8E5, //2277
		RECORD_OUTGOING_EMAIL					= 0x8E6, //2278
        RECORD_OUTGOING_EMAIL_ACK				= 0x8E7, //2279
        RECORD_OUTGOING_EMAIL_NACK				= 0x8E8, //2280

		/// <summary>
		/// RECORDING_CONTROL_CONTRACT (2282) is aliased as CisEventIRecordingControl. This
		/// call-info contract has no alias.
		/// </summary>
		RECORDING_CALL_INFO_CONTRACT			= 0x8E9, //2281
		RECORDING_CONTROL_CONTRACT				= 0x8EA, //2282


		
		/// <summary>
		/// ACOM codes resume at 0x900 for item operations. Replies sit at 0x900, forwards at 0x910,
		/// and transfer, defer and pull at 0x919 to 0x91E.
		/// </summary>
		ACOM_CL_CreateReply						= 0x900, // 2304
		ACOM_CL_DiscardReply					= 0x901, // 2305
		ACOM_CL_SendReply						= 0x902, // 2306
		
		/// <summary>
		/// Each forward action is its reply action plus 16: CreateReply 0x900 matches CreateForward
		/// 0x910. The same spacing is used by CREATE_REPLY_ITEM and CREATE_FORWARD_ITEM.
		/// </summary>
		ACOM_CL_CreateForward					= 0x910, // 2320
		ACOM_CL_DiscardForward					= 0x911, // 2321
		ACOM_CL_SendForward						= 0x912, // 2322
		/// <summary>
		/// 0x915 to 0x918 (2325 to 2328) have no member before the transfer actions at 2329.
		/// </summary>
		ACOM_CL_SendItem						= 0x913, // 2323
		ACOM_CL_DiscardItem						= 0x914, // 2324		
		ACOM_CL_CancelTransferToAgent			= 0x919, // 2329
		ACOM_CL_TransferToAgent					= 0x91A, // 2330
		ACOM_CL_TransferToSystem				= 0x91B, // 2331
        ACOM_CL_Defer                           = 0x91C,//= 2332
        ACOM_CL_EndDefer                        = 0x91D,//= 2333
		ACOM_CL_Pull							= 0x91E, // 2334


		/// <summary>
		/// Create, discard and send each form a request, ack, nack triplet from 2336 to 2344. The
		/// prepare codes continue the same pattern up to 2355.
		/// </summary>
		CREATE_NEW_ITEM							= 0x920, // 2336
		CREATE_NEW_ITEM_ACK						= 0x921, // 2337
		CREATE_NEW_ITEM_NACK					= 0x922, // 2338
		DISCARD_ITEM							= 0x923, // 2339
		DISCARD_ITEM_ACK						= 0x924, // 2340
		DISCARD_ITEM_NACK						= 0x925, // 2341
		SEND_ITEM								= 0x926, // 2342
		SEND_ITEM_ACK							= 0x927, // 2343
		SEND_ITEM_NACK							= 0x928, // 2344
		NEW_EMAIL_CALL_ACK						= 0x929, // 2345
		NEW_EMAIL_CALL_NACK						= 0x92A, // 2346
		PREPARE_SEND_ITEM						= 0x92B, // 2347
		PREPARE_SEND_ITEM_ACK					= 0x92C, // 2348
		PREPARE_SEND_ITEM_NACK					= 0x92D, // 2349
		PREPARE_SEND_REPLY_ITEM                 = 0x92E, // 2350
		PREPARE_SEND_REPLY_ITEM_ACK             = 0x92F, // 2351
		PREPARE_SEND_REPLY_ITEM_NACK            = 0x930, // 2352
		PREPARE_SEND_FORWARD_ITEM               = 0x931, // 2353
		PREPARE_SEND_FORWARD_ITEM_ACK           = 0x932, // 2354
		PREPARE_SEND_FORWARD_ITEM_NACK          = 0x933, // 2355

		//Range from 4,096 (2 to the 12th power) to 5,120 (2 to the 12th power, plus 2 to the 10th power) is reserved for the BIS project.
        CIS_HTTP_LOGIN_REQUEST = 0x1000, //4096
        /// <summary>
        /// These values lie in the 4096 to 5120 range reserved by the comment above.
        /// </summary>
        CIS_WS_CONNECT_REQUEST = 0x1001, //4097
        /// <summary>
        /// The CIS codes take three runs: 4096 to 4110, 4128 to 4137 and 4161 to 4173.
        /// </summary>
        CIS_WS_KEEP_ALIVE_TIMEOUT = 0x1002, //4098
        CIS_HTTP_LOGOUT_REQUEST = 0x1003, //4099
        CIS_WS_CLOSE_REQUEST = 0x1004, //4100
        CIS_LANDLORD_UPN_QUERY_TIMEOUT = 0x1005, //4101
        CIS_LANDLORD_UPN_QUERY_RESPONSE = 0x1006, //4102
        CIS_TENANTS_UPN_QUERY_TIMEOUT = 0x1007, //4103
        CIS_TENANTS_UPN_QUERY_RESPONSE = 0x1008, //4104
        CIS_LOGIN_TIMEOUT = 0x1009, //4105
        CIS_HTTP_GET_EVENTS_REQUEST = 0x100A, //4106
        CIS_HTTP_STOP_EVENTS_REQUEST = 0x100B, //4107
        CIS_WS_DUMP_STATUS = 0x100C, //4108
		CIS_WS_CONNECTION_TIMEOUT = 0x100D, //4109
        CIS_HTTP_EVENT_RECIEVED_UPDATE = 0x100E, //4110
        
        /// <summary>
        /// This run starts at 0x1020 (4128), so 4111 to 4127 have no member.
        /// </summary>
        CIS_POOL_RECONNECT_TIMEOUT = 0x1020,//4128
        CIS_REGISTRATION_TIMEOUT = 0x1021,//4129
        CIS_PING_TIMEOUT = 0x1022,//4130
        CIS_KEEPALIVE_TIMEOUT = 0x1023,//4131
        CIS_GET_EVENTS_TIMEOUT = 0x1024,//4132
        CIS_CONFIG_READ_REQUEST  = 0x1025, //4133
        CIS_CONFIGURATION_TIMEOUT = 0x1026, //4134
        CIS_READY_REQUEST  = 0x1027, //4135
        CIS_SHUTDOWN_REQUEST = 0x1028, //4136
        CIS_VERIFY_RECEIVER_REPORT_TIMEOUT = 0x1029, //4137

        /// <summary>
        /// In this group the nack (4164) comes after CIS_TERMINATE_SESSION_REQ (4163), not directly
        /// after the ack (4162).
        /// </summary>
        CIS_REGISTRATION_REQ = 0x1041, //4161
        CIS_REGISTRATION_ACK = 0x1042, //4162
        CIS_TERMINATE_SESSION_REQ = 0x1043, //4163
        CIS_REGISTRATION_NACK = 0x1044, //4164

        CIS_PING = 0x1045, //4165
        CIS_PONG = 0x1046, //4166
        CIS_EVENT = 0x1047, //4167
        CIS_GET_EVENTS_REQ = 0x1048, //4168
        CIS_STOP_EVENTS = 0x1049, //4169
        CIS_SNAPSHOT_INFO = 0x104A, //4170
        CIS_GET_EVENTS_INFO = 0x104B, //4171

        /// <summary>
        /// The events response (4172) is four above its request CIS_GET_EVENTS_REQ (4168).
        /// </summary>
        CIS_GET_EVENTS_RES = 0x104C, //4172

        CIS_AGENT_CALL = 0x104D, //4173

		/// <summary>
		/// The join-campaign codes are scattered: the ack is 4176, the nack 4188 and
		/// AGENT_JOIN_CAMPAIGN itself 4202.
		/// </summary>
		AGENT_JOIN_CAMPAIGN_ACK					= 0x1050,	//4176
		ON_AGENT_LOGOFF_SERVER_RESPONSE			= 0x1051,	//4177	
 
		GET_CONFIGURATION						= 0x1052,	//4178   

		ADAPTER_INTERNAL_AGENT_ON_MAKE_NOT_READY_RESPONSE=0x1053, //4179
		ON_AGENT_NOT_READY						= 0x1054,	//4180
		ON_AGENT_CALL_PUT_THROUGH				= 0x1055,	//4181
		AGENT_LEAVE_CAMPAIGN					= 0x1056,	//4182
		ON_AGENT_CAMPAIGN_LOGOFF_RESPONSE		= 0x1057,	//4183
		ON_AGENT_MAKE_READY_RESPONSE			= 0x1058,	//4184
		ON_AGENT_DISPOSED						= 0x1059,	//4185
		AGENT_LEAVE_CAMPAIGN_ACK				= 0x105A,	//4186
		AGENT_LEAVE_CAMPAIGN_NACK				= 0x105B,   //4187

		AGENT_JOIN_CAMPAIGN_NACK				= 0x105C,   //4188
		/// <summary>
		/// The ack for AGENT_AVAILABLE (21) is 4189, while AGENT_AVAILABLE_NACK is 125.
		/// </summary>
		AGENT_AVAILABLE_ACK						= 0x105D,   //4189

		/// <summary>
		/// 0x105f is 4191. 4190 (0x105E) has no member, so Enum.IsDefined returns false for it.
		/// </summary>
		AGENT_UNAVAILABLE_NACK					= 0x105f,   //4191

		CALL_PUT_THROUGH						= 0x1060,   //4192

        /// <summary>
        /// Here the nack (4194) comes before the ack (4195), both directly after the wrapup code at
        /// 4193.
        /// </summary>
        DIALER_WRAPUP                           = 0x1061,   //4193
        DIALER_WRAPUP_NACK                      = 0x1062,   //4194
        DIALER_WRAPUP_ACK                       = 0x1063,   //4195
        /// <summary>
        /// IP_PDS_CampaignData and IP_PDS_CampaignInfo in the closing section refer to this member
        /// and the next, so they are 4196 and 4197.
        /// </summary>
        CAMPAIGN_INFO_CONTRACT                  = 0x1064,   //4196
        CAMPAIGN_INFO_LIST_CONTRACT             = 0x1065,   //4197

        IPCSIMULATOR_START                      = 0x1066,   //4198

		REGISTRATION_REQ						= 0x1067,   //4199

        ADAPTER_INTERNAL_CALL_DISCONNECT        = 0x1068,   //4200
        CALL_SETUP                              = 0x1069,   //4201
		AGENT_JOIN_CAMPAIGN						= 0x106A,   //4202
        ADAPTER_INTERNAL_START_SILENCE_DETECTION=0x106B,    //4203

        /// <summary>
        /// START_LISTEN's nack and ack are 4226 and 4227, nack first. STOP_LISTEN_ACK is 4230.
        /// STOP_LISTEN itself is 4206.
        /// </summary>
        START_LISTEN                            = 0x106c,   //4204   
        CALL_LISTEN                             = 0x106d,   //4205
        STOP_LISTEN                             = 0x106e,   //4206

        ON_AGENT_LOGON_RESPONSE                 = 0x106f,   //4207  
        ON_AGENT_CAMPAIGN_RESPONSE              = 0x1070,   //4208
        DIALER_CONTROL                          = 0x1071,   //4209        
        DIALER_CONTROL_ACK                      = 0x1072,   //4210        
        DIALER_CONTROL_NACK                     = 0x1073,   //4211

        CAMPAIGN_MANAGER_REQUEST_CONTROL        = 0x1074,   //4212      
        CAMPAIGN_MANAGER_REQUEST_CONTROL_ACK    = 0x1075,   //4213
        CAMPAIGN_MANAGER_REQUEST_CONTROL_NACK   = 0x1076,   //4214        

        SETUP_PREDICTIVE_CALL					= 0x1077,   //4215

		/// <summary>
		/// The setup nack (4216) and ack (4223) are seven apart, with the disconnect and
		/// disposition codes between them.
		/// </summary>
		DIALER_SETUP_CALL_NACK					= 0x1078,   //4216
		DIALER_CALL_DISCONNECT					= 0x1079,   //4217
		DIALER_CALL_DISPOSITION					= 0x107A,   //4218
		DIALER_SET_DISPOSITION_ACK				= 0x107B,   //4219
		DIALER_CALL_DISCONNECT_ACK				= 0x107C,   //4220
		DIALER_CALLOUT_CALL_PROGRESS			= 0x107D,   //4221
		DIALER_SET_DISPOSITION					= 0x107E,   //4222
		DIALER_SETUP_CALL_ACK					= 0x107F,   //4223
		/// <summary>
		/// DIALER_CALL_NACK_DISCONNECT (4224) and DIALER_CALL_ACK_DISCONNECT (4225) are separate
		/// values from DIALER_CALL_DISCONNECT_ACK (4220). Names that differ only in word order do
		/// not alias.
		/// </summary>
		DIALER_CALL_NACK_DISCONNECT			    = 0x1080,	//4224
		DIALER_CALL_ACK_DISCONNECT				= 0x1081,   //4225

        START_LISTEN_NACK                       = 0x1082,   //4226
        START_LISTEN_ACK                        = 0x1083,   //4227
        DIALER_AGENT_HANGUP						= 0x1084,   //4228
        DIALER_AGENT_HANGUP_ACK					= 0x1085,   //4229
        STOP_LISTEN_ACK                         = 0x1086,   //4230
        DIALER_INFO_GET_CAMPAIGN_DET            = 0x1087,   //4231
        DIALER_INFO_GET_TENANT_ID               = 0x1088,   //4232
        DIALER_INFO_GET_AGENT_ID                = 0x1089,   //4233
        DIALER_INFO_GET_CAMPAIGN_ID             = 0x108A,   //4234
        DIALER_INFO_GET_MANDANT_CODE            = 0x108B,   //4235

        /// <summary>
        /// The prepare and make-call codes each form a request, ack, nack triplet (4236 to 4238 and
        /// 4240 to 4242). ON_AGENT_PREPARE_CALL_RESPONSE sits between them at 4239.
        /// </summary>
        DIALER_PREPARE_CALL                     = 0x108C,   //4236
        DIALER_PREPARE_CALL_ACK                 = 0x108D,   //4237
        DIALER_PREPARE_CALL_NACK                = 0x108E,   //4238

        ON_AGENT_PREPARE_CALL_RESPONSE           = 0x108F,   //4239
        DIALER_MAKE_CALL                         = 0x1090,   //4240
        DIALER_MAKE_CALL_ACK                     = 0x1091,   //4241
        DIALER_MAKE_CALL_NACK                    = 0x1092,   //4242

        CS_HANGUP_FAILURE                        = 0x1093,   //4243
        CS_WRAPUP_FAILURE                       = 0x1094,   //4244
        DIALER_MAKE_CALL_RING                     = 0x1095,   //4245
        /// <summary>
        /// The ack (4246) is numbered one below its request (4247), and the nack follows at 4248.
        /// </summary>
        AGENT_REQUEST_UNAVAILABLE_ACK            = 0x1096,   //4246        
		AGENT_REQUEST_UNAVAILABLE                = 0x1097,   //4247
        AGENT_REQUEST_UNAVAILABLE_NACK           = 0x1098,   //4248
        
		ADAPTER_ADDRESSING_NOTIFICATION          = 0x1099,   //4249
        ON_CAMPAIGN_CREATED                      = 0x109A,   //4250
        DIALER_PICKUP_CALL                       = 0x109B,   //4251
        DIALER_PICKUP_CALL_ACK                   = 0x109C,   //4252
        DIALER_PICKUP_CALL_NACK                  = 0x109D,   //4253
        /// <summary>
        /// 4254 is a separate value from CS_AGENTCONNECTED (120).
        /// </summary>
        DIALER_AGENTCONNECTED                    = 0x109E,  //4254;
         
        /// <summary>
        /// 0x109F is 4255 and fills the slot between 4254 and 4256.
        /// </summary>
        DIALER_TENANT_ID_CONFIGURATION_TIMEOUT   = 0x109F,
        ON_MAKE_CALL_RESPONSE                    = 0x10A0,   //4256
        DIALER_REBOUND_CALL                      = 0x10A1,   //4257
		DIALER_REBOUND_ACCEPTED					 = 0x10A2, 	 //4258
		DIALER_REBOUND_REJECT					 = 0x10A3,   //4259
		DIALER_REBOUND_REJECT_ACK				 = 0x10A4,   //4260
	
		/// <summary>
		/// SETUP_PREVIEW_CALL's nack is 4358 (0x1106), far above this code at 4262.
		/// </summary>
		GATE_SETUP_CALL							 = 0x10A5,	 //4261
		SETUP_PREVIEW_CALL						 = 0x10A6,	 //4262
		DIALER_AGENT_DISCONNECT					 = 0x10A7,	 //4263
		DIALER_AGENT_DISCONNECT_NACK			 = 0x10A8,	 //4264
		SETUP_AGENTLESS_CALL					 = 0x10A9,	 //4265
		DIALER_AGENT_LEAVE_CAMPAIGN				 = 0x10AA,	 //4266

		/// <summary>
		/// 0x010AB equals 0x10AB, which is 4267. The extra leading zero does not change the value.
		/// </summary>
		DIALER_SHUTDOWN_MSG						 = 0x010AB,  //4267

		/// <summary>
		/// The playback codes take 4272 to 4284. The start and stop requests each have an ack and a
		/// nack at the next two values.
		/// </summary>
		PLAYBACK_AUDIO							 = 0x10B0,	 //4272
		AGENT_START_PLAYBACK_AUDIO				 = 0x10B1,	 //4273
		AGENT_START_PLAYBACK_AUDIO_ACK			 = 0x10B2,	 //4274
		AGENT_START_PLAYBACK_AUDIO_NACK			 = 0x10B3,	 //4275

		AGENT_STOP_PLAYBACK_AUDIO				 = 0x10B4,	 //4276
		AGENT_STOP_PLAYBACK_AUDIO_ACK			 = 0x10B5,	 //4277
		AGENT_STOP_PLAYBACK_AUDIO_NACK			 = 0x10B6,	 //4278

		AGENT_PLAYBACK_AUDIO_COMPLETED			 = 0x10B7,	 //4279

		AGENT_PLAYBACK_AUDIO					 = 0x10B8,	 //4280
		PLAYBACK_AUDIO_STOP						 = 0x10B9,	 //4281
		DIALER_AGENT_REQUEST_UNAVAILBLE			 = 0x10BA,	 //4282
		DIALER_AGENT_REQUEST_UNAVAILBLE_ACK		 = 0x10BB,	 //4283
		DIALER_AGENT_REQUEST_UNAVAILBLE_NACK	 = 0x10BC,	 //4284

		/// <summary>
		/// 0x010BD and 0x010BE are 4285 and 4286, continuing the dialer range.
		/// </summary>
		VCS_SHUTDOWN_MSG = 0x010BD, //4285
        /// <summary>
        /// Other startup messages sit at 301 (STAT), 309 (AIS), 475 (PDS) and 615 (CS). The dialer
        /// one is 4286.
        /// </summary>
        DIALER_STARTUP_MSG                      = 0x010BE, //4286		
        
		/// <summary>
		/// These notifications take 0x10C0 to 0x10C4, that is, 4288 to 4292. 4287 is left unused.
		/// </summary>
		ADAPTER_TENANT_CHANGE_NOTIFICATION = 0x010C0,
		ADAPTER_CAMPAIGN_CHANGE_NOTIFICATION = 0x010C1,
		ADAPTER_TENANT_URLS_CHANGE_NOTIFICATION = 0x010C2,
		ADAPTER_QUEUE_CHANGE_NOTIFICATION = 0x010C3,
		/// <summary>
		/// This is 0x010C4, 4292, the last of the five adapter notices.
		/// </summary>
		ADAPTER_AGENT_CHANGE_NOTIFICATION = 0x010C4,
		
		/// <summary>
		/// The values 0x1100 to 0x1106 (4352 to 4358) and 0x1200 to 0x1203 (4608 to 4611) both fall
		/// inside the 4096 to 5120 range that the comment above reserves.
		/// </summary>
		SCREEN_RECORDING_CONTRACT                = 0x1100, 
		SCREEN_RECORDING_CALLS_CONTRACT          = 0x1101, 
		/// <summary>
		/// CisEventICreateLinkToCallsRecording and CisEventICreateScreenRecordingSession in the
		/// closing section are 4353 and 4354, through this member and the one above it.
		/// </summary>
		SCREEN_RECORDING_CALL_INFO_CONTRACT      = 0x1102, 

		/// <summary>
		/// The pickup-pending codes keep the request, ack, nack order at 4355 to 4357.
		/// </summary>
		DIALER_PICKUP_PENDING					 = 0x1103, 
		DIALER_PICKUP_PENDING_ACK				 = 0x1104, 
		DIALER_PICKUP_PENDING_NACK				 = 0x1105, 
		SETUP_PREVIEW_CALL_NACK					 = 0x1106, 

		/// <summary>
		/// Each LCS get code is followed by its receive code: 4608 and 4609, then 4610 and 4611.
		/// </summary>
		LCS_GET_LOGGEDIN_AGENTS					 = 0x1200,
		LCS_RECEIVE_LOGGEDIN_AGENTS				 = 0x1201,
		LCS_GET_LOGGEDIN_AGENTS_PER_TENANT		 = 0x1202,
		LCS_RECEIVE_LOGGEDIN_AGENTS_PER_TENANT	 = 0x1203,

        ///Values up to 56064 are reserved for the message test recorder
        MESSAGE_TEST_RECORDING_CALL_INFO_LIST_CONTRACT  = 56065,
        /// <summary>
        /// This value and the one above are written in decimal and sit just past the reserved
        /// test-recorder range ending at 56064.
        /// </summary>
        MESSAGE_TEST_RECORDING_CALL_INFO_CONTRACT       = 56066,
        /// <summary>
        /// MAXIMUM_MESSAGE_TYPE is 56067, one above the highest message code (56066). Loops or
        /// tables bounded by it stay above every defined value only while no new member is given a
        /// value of 56067 or more.
        /// </summary>
        MAXIMUM_MESSAGE_TYPE = 56067,

        /// <summary>
        /// Names used by the IPC library for types listed above under other names; each
        /// takes the value of the member of the same meaning, so both names stay equal.
        /// </summary>
        NONE = NULL_TYPE,
        /// <summary>
        /// Enum.GetValues sorts by unsigned magnitude, so -1 counts as 0xFFFFFFFF. INVALID and
        /// UNKNOWN_TYPE are therefore listed after MAXIMUM_MESSAGE_TYPE. A loop from 0 up to
        /// MAXIMUM_MESSAGE_TYPE never visits -1.
        /// </summary>
        INVALID = -1,
        /// <summary>
        /// UNKNOWN_TYPE repeats the literal -1 rather than referring to INVALID. (MessageTypes)(-1)
        /// may print as either name.
        /// </summary>
        UNKNOWN_TYPE = -1,
        /// <summary>
        /// USER_COMMAND, USER_CMD and INTERNAL_IPC_USER_COMMAND are all 1280. Enum.GetValues
        /// returns one entry per name, so its length counts this value three times.
        /// </summary>
        USER_CMD = USER_COMMAND,
        INTERNAL_IPC_USER_COMMAND = USER_COMMAND,
        /// <summary>
        /// USER_RESPONSE follows USER_COMMAND_RESULT and is 1281.
        /// </summary>
        USER_RESPONSE = USER_COMMAND_RESULT,
        INTERNAL_IPC_ADDRESSING_REQ = IPC_ADDRESSING_REQUEST,
        INTERNAL_IPC_ADDRESSING_RSP = IPC_ADDRESSING_REQUEST_ACK,
        /// <summary>
        /// CONFIG_NOTIFICATION and CFS_ADDRESSING_ENTRY_NOTIFICATION both refer to
        /// CF_CHANGENOTIFICATION, so all three names are 62.
        /// </summary>
        CONFIG_NOTIFICATION = CF_CHANGENOTIFICATION,
        CFS_ADDRESSING_ENTRY_NOTIFICATION = CF_CHANGENOTIFICATION,
        /// <summary>
        /// AgentInfo is UPDATE_AGENT_INFO, 437.
        /// </summary>
        AgentInfo = UPDATE_AGENT_INFO,
        /// <summary>
        /// EmailReplyTo is EMAIL_REPLY_TO_CONTRACT, 2072. No CisEventI name maps to that value.
        /// </summary>
        EmailReplyTo = EMAIL_REPLY_TO_CONTRACT,
        IP_PDS_CampaignData = CAMPAIGN_INFO_CONTRACT,
        IP_PDS_CampaignInfo = CAMPAIGN_INFO_LIST_CONTRACT,
        /// <summary>
        /// Most CisEventI names resolve into the contract block from 2048 to 2079. Five lie
        /// elsewhere: CisEventIRecordingControl (2282), the two screen-recording names (4353, 4354)
        /// and the two test-call names (56066, 56065). The contract values 2056 and 2079 have no
        /// alias here.
        /// </summary>
        CisEventIAgentInfo = PULLING_AGENT_INFO_CONTRACT,
        CisEventIAssignment = ITEM_AGENT_TAGGING_CONTRACT,
        CisEventICallData = ORIGINATING_CALLINFO_CONTRACT,
        CisEventICallerInfo = CALLER_INFO_CONTRACT,
        CisEventIChangeItemState = ITEM_STATE_INFO_CONTRACT,
        CisEventICreateLinkToCallsRecording = SCREEN_RECORDING_CALLS_CONTRACT,
        CisEventICreateScreenRecordingSession = SCREEN_RECORDING_CALL_INFO_CONTRACT,
        CisEventIEmail = EMAIL_ADDRESS_CONTRACT,
        CisEventIEmailBcc = EMAIL_BCC_CONTRACT,
        CisEventIEmailCc = EMAIL_CC_CONTRACT,
        CisEventIEmailFrom = EMAIL_FROM_CONTRACT,
        CisEventIEmailSender = EMAIL_SENDER_CONTRACT,
        CisEventIEmailTo = EMAIL_TO_CONTRACT,
        CisEventIFolderData = FOLDERS_LIST_CONTRACT,
        CisEventIItemData = ORIGINATING_ITEM_DATA_CONTRACT,
        CisEventIItemParts = EMAIL_CALL_PARTS_LIST_CONTRACT,
        CisEventILocalizationData = LOCALIZATION_PARAMS_CONTRACT,
        CisEventIMailSupportList = SUPPORT_STAFF_EMAIL_CONTRACT,
        CisEventIOptionalParameter = OPTIONAL_PARAMETER_CONTRACT,
        CisEventIOptionalParametersList = OPTIONAL_PARAMETERS_LIST_CONTRACT,
        CisEventIPartData = EMAIL_CALL_PART_CONTRACT,
        CisEventIRecordItem = MESSAGE_ITEM_INFO_CONTRACT,
        CisEventIRecordingControl = RECORDING_CONTROL_CONTRACT,
        CisEventIResponseCallData = MESSAGE_CALL_INFO_CONTRACT,
        CisEventIResponseItemData = ITEMS_LIST_CONTRACT,
        CisEventIRoutingInfo = MESSAGE_ROUTING_INFO_CONTRACT,
        CisEventISkillData = SKILLS_LIST_CONTRACT,
        CisEventITagging = ITEM_TAGGING_CONTRACT,
        CisEventITeamData = TEAMS_LIST_CONTRACT,
        /// <summary>
        /// CisEventITestCall is 56066 and CisEventITestCallList is 56065. Both stay below
        /// MAXIMUM_MESSAGE_TYPE (56067) only while their targets keep those values.
        /// </summary>
        CisEventITestCall = MESSAGE_TEST_RECORDING_CALL_INFO_CONTRACT,
        CisEventITestCallList = MESSAGE_TEST_RECORDING_CALL_INFO_LIST_CONTRACT,

	}
}

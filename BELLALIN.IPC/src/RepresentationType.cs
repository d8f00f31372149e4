using System;

namespace BELLALIN.IPC
{
    /// <summary>
    /// Numbering is part of the wire format, so existing values must not be renumbered.
    /// </summary>
    public enum RepresentationType
    {
        /// <summary>
        /// Equals 0x800000, which leaves the range below free for the built-in types.
        /// </summary>
        USER_DEFINED = 0x80 * 0x10000,

        // Basic
        UNTYPED = 0,
        UINT64 = 1,
        INT64 = 2,
        UINT32 = 3,
        INT32 = 4,
        UINT16 = 5,
        INT16 = 6,
        UINT8 = 7,
        INT8 = 8,
        UINT = 9,
        INT = 10,


        // Structuring types
        OBJECT_START = 11,
        OBJECT_END = 12,
        EMBEDDED_FIELD_STREAM = 13,

        // Extended types
        VL_UINT64 = 14,

        /// <summary>
        /// Carries raw bytes with no field structure.
        /// </summary>
        RAW_BINARY_MESSAGE = 15,

        /// <summary>
        /// [under_construction] Event type, corresponds to CCLogicData DateTime field type
        /// </summary>
        CCL2_TimeStamp = 16,
        /// <summary>
        /// [under_construction] Event type, corresponds to CCLogicData Long field type
        /// <para>SM: value keeps timestamp with seconds.</para>
        /// </summary>
        U32_TIME_IN_SECONDS = 17,
        /// <summary>
        /// [under_construction] Event type, corresponds to CCLogicData Long field type
        /// <para>RM: value keeps timestamp with milliseconds.</para>
        /// </summary>
        U32_TIME_IN_MILLISECONDS = 18,
        FLOAT = 19,
        DOUBLE = 20,
        BOOLEAN_TRUE = 21,
        BOOLEAN_FALSE = 22,
        /// <summary>
        /// Host-to-Host contact point
        /// </summary>
        UNIVERSEADDRESS = 23,

        /// <summary>
        /// 0x80 sits above every basic type number, so it can be OR-ed onto one of them.
        /// </summary>
        BIG_ENDIAN = 0x80,
    }
}

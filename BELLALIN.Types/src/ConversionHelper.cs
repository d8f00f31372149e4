/*
 * Converts values between types through a table keyed first by source type and then by destination
 * type. The table holds delegates for pairs such as UInt32 to DateTime (through ConvertFromTimeT),
 * UInt32 to bool, IPAddress to UInt32, and string to UTF-16 bytes. The constructor fills the
 * table, and subclasses can add or replace entries through RegisterConversionHelper. Convert looks
 * up the pair and invokes its delegate, falling back to System.Convert.ChangeType when no entry
 * exists. A value whose declared type already matches the target is returned unchanged.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Net;
using System.Collections.Generic;
using BELLALIN.Types.Common;

namespace BELLALIN.Types
{
    public class ConversionHelper
    {
        protected delegate DestT ConvertFunc<SrcT, DestT>(SrcT val);

        /// <summary>
        /// The outer key is the source type and the inner key the destination type. An inner map
        /// must exist before entries go into it; the constructor and RegisterConversionHelper both
        /// create it first.
        /// </summary>
        private Dictionary<Type, Dictionary<Type, Delegate>> conversionTable_;

        public ConversionHelper()
        {
            conversionTable_ = new Dictionary<Type, Dictionary<Type, Delegate>>();

            conversionTable_[typeof(DateTime)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(DateTime)][typeof(UInt32)] = new ConvertFunc<DateTime, UInt32>(ConvertDateTime);

            conversionTable_[typeof(UInt32)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(UInt32)][typeof(Boolean)] = new ConvertFunc<UInt32, Boolean>(ConvertToBool);
            conversionTable_[typeof(UInt32)][typeof(Boolean?)] = new ConvertFunc<UInt32, Boolean?>(ConvertToBoolNullable);
            conversionTable_[typeof(UInt32)][typeof(DateTime)] = new ConvertFunc<UInt32, DateTime>(ConvertTimeT);
            conversionTable_[typeof(UInt32)][typeof(DateTime?)] = new ConvertFunc<UInt32, DateTime?>(ConvertTimeTNullable);
            conversionTable_[typeof(UInt32)][typeof(UInt32?)] = new ConvertFunc<UInt32, UInt32?>(ConvertToNullable<UInt32>);
            conversionTable_[typeof(UInt32)][typeof(IPAddress)] = new ConvertFunc<UInt32, IPAddress>(ConvertToIPAddress);

            conversionTable_[typeof(Boolean)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(Boolean)][typeof(UInt32)] = new ConvertFunc<Boolean, UInt32>(ConvertFromBool);

            conversionTable_[typeof(Int32)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(Int32)][typeof(Int32?)] = new ConvertFunc<Int32, Int32?>(ConvertToNullable<Int32>);

            conversionTable_[typeof(String)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(String)][typeof(byte[])] = new ConvertFunc<String, byte[]>(ConvertToWCharArray);

            conversionTable_[typeof(IPAddress)] = new Dictionary<Type, Delegate>();
            conversionTable_[typeof(IPAddress)][typeof(UInt32)] = new ConvertFunc<IPAddress, UInt32>(ConvertToUInt);
        }

        protected void RegisterConversionHelper<SrcT,DestT>(Type srcType, Type dstType, ConvertFunc<SrcT, DestT> handler)
        {
            if(!conversionTable_.ContainsKey(srcType))
            {
                conversionTable_[srcType] = new Dictionary<Type, Delegate>();
            }               

            // Entries are keyed by the srcType and dstType arguments, not by SrcT and DestT.
            // Registering the same pair again replaces the earlier delegate.
            conversionTable_[srcType][dstType] = new ConvertFunc<SrcT, DestT>(handler);
        }

        public object Convert(Object val, Type t)
        {
            Type srcType = val.GetDeclaredType();
            if (srcType == t)
            {
                // No conversion required
                return val;
            }

            // Both levels must match. A known source with an unlisted destination, such as UInt32
            // to String, falls through to ChangeType.
            if (conversionTable_.ContainsKey(srcType) &&
                conversionTable_[srcType].ContainsKey(t))
            {
                // DynamicInvoke wraps any exception thrown by the handler in a
                // TargetInvocationException.
                return conversionTable_[srcType][t].DynamicInvoke(val);
            }
            else
            {
                // try standart conversion
                return System.Convert.ChangeType(val, t);
            }
        }

        /// <summary>
        /// A ConversionException from the extension is logged and turned into 0, so callers get 0
        /// instead of an exception for dates it rejects.
        /// </summary>
        private uint ConvertDateTime(DateTime val)
        {
            try
            {
                return val.ConvertToTimeT();
            }
            catch (ConversionException convEx)
            {
                Trace.TraceError(string.Format(@"ConversionHelper.ConvertDateTime - failed to cast {0} to TimeT - return 0", val));
                Trace.TraceError(string.Format("ConversionHelper.ConvertDateTime {0}", convEx));
                return 0;
            }
        }

        private DateTime ConvertTimeT(uint val)
        {
            return val.ConvertFromTimeT();
        }

        private DateTime? ConvertTimeTNullable(uint val)
        {
            return ConvertTimeT(val);
        }

        private Boolean ConvertToBool(uint val)
        {
            return val != 0;
        }

        private Boolean? ConvertToBoolNullable(uint val)
        {
            return ConvertToBool(val);
        }

        private uint ConvertFromBool(Boolean val)
        {
            return (val == true) ? (uint)1 : (uint)0;
        }

        private SrcT? ConvertToNullable<SrcT>(SrcT val) where SrcT : struct
        {
            return (SrcT?)val;
        }

        private byte[] ConvertToWCharArray(String val)
        {
            // Encoding.Unicode writes two bytes per UTF-16 code unit, so the buffer is exactly the
            // encoded length with no terminating zero. For example, "ab" gives the four bytes 61
            // 00 62 00.
            byte[] buff = new byte[val.Length * 2];
            Encoding.Unicode.GetBytes(val).CopyTo(buff, 0);
            return buff;
        }

        private UInt32 ConvertToUInt(IPAddress addr)
        {
            if (addr == null) return 0;
            
            byte[] addrBytes = addr.GetAddressBytes();
            UInt32 addrValue = 0;
            for (int i = 0; i < addrBytes.Length; i++)
            {
                addrValue += ((UInt32)addrBytes[i]) << (8 * i);
            }
            return addrValue;
        }

        /// <summary>
        /// The inverse of ConvertToUInt: the lowest byte becomes the first address byte, so
        /// 16777226 gives back 10.0.0.1.
        /// </summary>
        private IPAddress ConvertToIPAddress(UInt32 val)
        {
            byte[] addrBytes = new byte[4];
            for (int i = 0; i < addrBytes.Length; i++)
            {
                addrBytes[i] = (byte)((val >> (8 * i)) & 0xFF);
            }
            return new IPAddress(addrBytes);
        }
    }
}

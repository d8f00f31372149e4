/*
 * Stores an enum value as an Int32 field, converting by name on the way in and by number on the
 * way out.
 */
using System;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class EnumField<T> : Int32Field
    {
        public T EnumValue { get { return (T)Enum.ToObject(typeof(T), this.Value); } }

        public EnumField(FID fid, T value)
            : base(fid, (Int32)Enum.Parse(typeof(T), value.ToString()))
        {
        }
    }
}

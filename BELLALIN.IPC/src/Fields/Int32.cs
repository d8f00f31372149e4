/*
 * Concrete field types built on the generic bases: numeric fields hand their representation type
 * and value to ValueField, while untyped and presence fields go straight to AbstractField.
 * StringField encodes its text into its own body buffer when constructed. When deserialized it
 * either decodes the text at once or, in lazy mode, marks itself unparsed so the text can be
 * decoded later from the shared message buffer through InitValueFromBuffer.
 */
using System;
using System.Text;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class Int32Field : ValueField<Int32>
    {
        public Int32Field(FID fid, Int32 value)
            : base(fid, RepresentationType.INT32, value) { }
    }

    public class Int64Field : ValueField<Int64>
    {
        public Int64Field(FID fid, Int64 value)
            : base(fid, RepresentationType.INT64, value) { }
    }

    public class StringField : FieldWithLazyParsingSupport<string>
    {
        public StringField(FID fid, string s)
            : base(fid, RepresentationType.UINT16)
        {
            // A null string leaves the field empty, with size 0 and a null Value.
            if (s == null) return;

            this.Value = s;
            // Text is stored as UTF-16LE, two bytes per char, so "abc" takes 6 bytes.
            this.DataSize = (uint)Encoding.Unicode.GetByteCount(this.Value);
            // DataSize is set before the buffer is allocated because its setter reruns Resize,
            // which updates the control byte and serialized size that this buffer must match.
            this._bodyBuffer = new byte[this.DataSize];
            Encoding.Unicode.GetBytes(this.Value, 0, this.Value.Length, this._bodyBuffer, 0);
        }

        protected override void InitValueFromBuffer()
        {
            // Reads from _bodyOffset rather than 0 because a lazy field points into the whole
            // message buffer; for example, 6 data bytes decode to 3 chars.
            this.Value = Encoding.Unicode.GetString(this._bodyBuffer, this._bodyOffset, (int)this.DataSize);
        }

        public override int DeSerialize(byte[] src, ref int offset, bool lazy)
        {
            var beginning = offset;
            // The base reads the header and copies or references the body, moving offset past the
            // whole field.
            base.DeSerialize(src, ref offset, lazy);

            // Lazy mode decodes the string on first access from the shared buffer.
            if (!lazy) this.InitValueFromBuffer();
            else IsParsed = false;

            return offset - beginning;
        }

        public override System.Xml.Linq.XElement GetXML()
        {
            var elem = base.GetXML();
            elem.SetValue(this.Value);
            return elem;
        }
    }

    public class UInt32Field : ValueField<UInt32>
    {
        public UInt32Field(FID fid, UInt32 value)
            : base(fid, RepresentationType.UINT32, value) { }
    }

    public class UInt64Field : ValueField<UInt64>
    {
        public UInt64Field(FID fid, UInt64 value)
            : base(fid, RepresentationType.UINT64, value) { }
    }

    public class TimeInSecondsField : U32TimeInSecondsField
    {
        public TimeInSecondsField(FID fid, uint value) : base(fid, value) { }
    }

    public class UntypedField : AbstractField
    {
        /// <summary>
        /// copyData is left false, so the field shares the caller's array rather than copying it.
        /// </summary>
        public UntypedField(FID fid, byte[] value)
          : base(fid, RepresentationType.UNTYPED, value) { }
    }

    /// <summary>
    /// Presence is the only data; there is no body.
    /// </summary>
    public class PresenceField : AbstractField
    {
        public PresenceField(FID fid)
            : base(fid, RepresentationType.UNTYPED, null) { }
    }
}

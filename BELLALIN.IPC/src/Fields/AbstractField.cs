/*
 * Describes one field of an IPC message and converts it to and from its wire form. On the wire a
 * field is a size control byte, then optional variable-width integers for the field id, the type
 * code and the data length, then the data bytes. The control byte keeps the byte count of the id
 * in bits 6-7 and of the type code in bits 4-5. Its low nibble holds either the data length itself
 * (0 to 11) or 11 plus the byte count of a separate length (12 to 15). Resize recomputes this byte
 * and SerializedSize whenever the data size changes, and Serialize writes the parts in the order
 * DeSerialize reads them. After a lazy DeSerialize the body stays in the caller's buffer at
 * BodyOffset instead of being copied.
 */
using System;
using BELLALIN.Types;
using System.Xml.Linq;

namespace BELLALIN.IPC.Fields
{
    public class AbstractField
    {
        private static FidsDictionary _fidsDictionary = new FidsDictionary();

        private const int MaxPrintedBytes = 100;

        private RepresentationType _baseType;
        public RepresentationType BaseType
        {
            get
            {
                return _baseType;
            }
        }

        private FID _fid;
        public FID Fid
        {
            get
            {
                return _fid;
            }
        }

        /// <summary>
        /// Holds the body starting at _bodyOffset; after a lazy parse it is the whole received
        /// message, and only DataSize bytes from _bodyOffset belong to this field.
        /// </summary>
        protected byte[] _bodyBuffer;
        public byte[] BodyBuffer { get { return this._bodyBuffer; } }

        protected int _bodyOffset;
        public int BodyOffset { get { return this._bodyOffset; } }

        private UInt32 _serializedSize;
        public UInt32 SerializedSize
        {
            get
            {
                return _serializedSize;
            }
        }

        private byte _sizeControlFieldValue;
        public byte SizeControlFieldValue
        {
            get
            {
                return _sizeControlFieldValue;
            }
        }

        /// <summary>
        /// Setting the data size recomputes the control byte and SerializedSize through Resize, so
        /// code that replaces _bodyBuffer must set DataSize after it.
        /// </summary>
        private UInt32 _dataSize;
        public UInt32 DataSize
        {
            set
            {
                _dataSize = value;
                Resize();
            }
            get
            {
                return _dataSize;
            }
        }

        // Assumes that dataSize is already set
        public UInt32 DataOffset { get { return _serializedSize - _dataSize; } }

        /// <summary>
        /// With copyData the caller's array is cloned; otherwise the field shares it, so later
        /// changes to that array show in the field. A null body gives a data size of 0.
        /// </summary>
        public AbstractField(FID fid, RepresentationType baseType, byte[] bodyBuffer, bool copyData = false)
        {
            _fid = fid;
            _baseType = baseType;
            _bodyOffset = 0;

            if (copyData && bodyBuffer != null)
            {
                this._bodyBuffer = new byte[bodyBuffer.Length];
                System.Buffer.BlockCopy(bodyBuffer, 0, _bodyBuffer, 0, bodyBuffer.Length);
            }
            else
            {
                _bodyBuffer = bodyBuffer;
            }

            _dataSize = (uint)(bodyBuffer == null ? 0 : bodyBuffer.Length);
            Resize();
        }

        /// <summary>
        /// With copyBuffer only the other field's DataSize bytes from its BodyOffset are copied, so
        /// a lazily parsed field that points into a whole message becomes standalone with offset 0.
        /// </summary>
        public AbstractField(AbstractField other, bool copyBuffer = true)
        {
            this.DataSize = other.DataSize;
            this._fid = other._fid;
            this._baseType = other._baseType;

            // A field with no body (a boolean, for one) has no buffer to copy.
            if (copyBuffer && other.BodyBuffer != null)
            {
                _bodyOffset = 0;
                this._bodyBuffer = new byte[other.DataSize];
                System.Buffer.BlockCopy(other.BodyBuffer, other.BodyOffset, this._bodyBuffer, 0, (int)other.DataSize);
            }
            else
            {
                // Without a copy both fields share one buffer and one offset.
                _bodyOffset = other._bodyOffset;
                this._bodyBuffer = other.BodyBuffer;                
            }

            this._sizeControlFieldValue = other.SizeControlFieldValue;            
            // Called last so the control byte and SerializedSize reflect the id, type and size
            // copied above.
            this.Resize();
        }

        public AbstractField()
            : this(FID.reserved, RepresentationType.UNTYPED, null, false) { }

        /// <summary>
        /// Low nibble 12 to 15 maps to a 1 to 4 byte length; a length that sits in the nibble
        /// itself needs no extra bytes, so this is 0.
        /// </summary>
        public UInt32 Dss
        {
            get
            {
                return (Separated) ? (uint)(_sizeControlFieldValue & 15) - 11 : 0;
            }
        }

        private static UInt32 GetFss(byte sizeControlFieldValue) { return (uint)((sizeControlFieldValue >> 6) & 3); }

        public UInt32 Fss
        {
            get
            {
                return GetFss(_sizeControlFieldValue);
            }
        }

        public UInt32 Tss
        {
            get
            {
                return (uint)((_sizeControlFieldValue >> 4) & 3);
            }
        }

        public Boolean Separated
        {
            get
            {
                return ((_sizeControlFieldValue & 15) >= 12);
            }
        }

        /// <summary>
        /// Smallest byte count, 1 to 4, that holds n; 0 still takes one byte. For example 255 needs
        /// 1, 256 needs 2, 70000 needs 3.
        /// </summary>
        private static int BytesNeededToStore(UInt32 n)
        {
            if (n == 0) { return 1; }
            if (n >= 65536) { if (n >= 16777216) { return 4; } else { return 3; } }
            if (n >= 256) { return 2; } return 1;
        }

        /// <summary>
        /// Type codes UNTYPED and USER_DEFINED get no type width, so Tss stays 0 for them and
        /// Serialize writes no type code.
        /// </summary>
        private void Resize()
        {
            _sizeControlFieldValue |= (Byte)(BytesNeededToStore((UInt32)_fid) << 6);

            if (_baseType != RepresentationType.UNTYPED
                && _baseType != RepresentationType.USER_DEFINED)
            {
                _sizeControlFieldValue |= (Byte)(BytesNeededToStore((UInt32)_baseType) << 4);
            }
            // Clears the low nibble before the size is put into it.
            _sizeControlFieldValue &= 0xF0;

            // Lengths up to 11 fit in the nibble. A 300-byte body needs a 2-byte length, so the
            // nibble is 13, Dss is 2 and SerializedSize is 1 + Fss + Tss + 2 + 300.
            if (DataSize > 11)
            {
                _sizeControlFieldValue |= (Byte)(11 + BytesNeededToStore(_dataSize));
            }
            else
            {
                _sizeControlFieldValue |= (Byte)_dataSize;
            }
            _serializedSize = 1 + Fss + Tss + Dss + DataSize;
        }

        /// <summary>
        /// Reads a size-byte unsigned value at offset and advances offset by size. A size of 0
        /// reads nothing and leaves value unchanged, and sizes above 4 throw; the 3-byte case is
        /// assembled low byte first.
        /// </summary>
        private static UInt32 DeSerializeVariableLengthUIntField(UInt32 size, ref UInt32 value, byte[] src, ref int offset)
        {
            if (size == 0) { return 0; }

            switch (size)
            {
                case 1: value = src[offset]; break;
                case 2: value = BitConverter.ToUInt16(src, offset); break;
                case 3: value = 0;
                    value |= src[offset];
                    value |= (UInt32)(src[offset + 1] << 8) & 0x0000FF00;
                    value |= (UInt32)(src[offset + 2] << 16) & 0x00FF0000;
                    break;
                case 4: value = BitConverter.ToUInt32(src, offset); break;
                default: throw new System.NotImplementedException();
            }
            offset += (int)size;
            return size;
        }

        /// <summary>
        /// Mirror of the reader: writes the low size bytes of value at offset and advances it, with
        /// the 3-byte case written low byte first to match.
        /// </summary>
        private static UInt32 SerializeVariableLengthUIntField(UInt32 size, UInt32 value, byte[] dest, ref int offset)
        {
            if (size == 0) { return 0; }

            Byte[] tmp = null;

            switch (size)
            {
                case 1:
                    tmp = new byte[1];
                    tmp[0] = (byte)value;
                    break;
                case 2:
                    tmp = BitConverter.GetBytes((UInt16)value);
                    break;
                case 3:
                    tmp = new byte[3];
                    tmp[0] = (byte)(value & 0x000000FF);
                    tmp[1] = (byte)((value & 0x0000FF00) >> 8);
                    tmp[2] = (byte)((value & 0x00FF0000) >> 16);
                    break;
                case 4:
                    tmp = BitConverter.GetBytes(value);
                    break;
                default:
                    throw new System.NotImplementedException();
            }
            System.Array.Copy(tmp, 0, dest, offset, size);
            offset += (int)size;
            return size;
        }

        /// <summary>
        /// Reads only the id without touching any field state; offset is a copy, so the caller's
        /// position does not move. An id width of 0 gives FID_INVALID.
        /// </summary>
        public static FID GetFid(byte[] src, int offset)
        {
            var szCtlFld = src[offset++];
            UInt32 f = 0;
            var Fss = (uint)((szCtlFld >> 6) & 3);
            if (Fss > 0)
            {
                DeSerializeVariableLengthUIntField(Fss, ref f, src, ref offset);
                return (FID)f;
            }
            return FID.FID_INVALID;
        }

        /// <summary>
        /// Parses one field at offset, advances offset past it and returns the bytes consumed.
        /// Parts whose width is 0 are not read, so the id or type keep their current values.
        /// </summary>
        public virtual Int32 DeSerialize(Byte[] src, ref Int32 offset, bool lazy)
        {
            var beginning = offset;

            _sizeControlFieldValue = src[offset++];

            UInt32 f = 0;
            if (Fss > 0)
            {
                DeSerializeVariableLengthUIntField(Fss, ref f, src, ref offset);
                _fid = (FID)f;
            }
            if (Tss > 0)
            {
                DeSerializeVariableLengthUIntField(Tss, ref f, src, ref offset);
                _baseType = (RepresentationType)f;
            }
            if (Separated)
            {
                DeSerializeVariableLengthUIntField(Dss, ref f, src, ref offset);
                _dataSize = f;
            }
            else
            {
                _dataSize = (uint)(_sizeControlFieldValue & 15);
            }

            // The body must lie inside src; a length that runs past the end throws instead of
            // reading beyond the message.
            if (offset > src.Length || _dataSize > (uint)(src.Length - offset))
            {
                throw new IPCParsingException("Field data size exceeds message length");
            }

            // Eager parsing copies the body. Lazy parsing keeps a reference to src, which must
            // then stay unchanged while the field is in use.
            if (!lazy)
            {
                this._bodyBuffer = new byte[_dataSize];
                _bodyOffset = 0;
                System.Buffer.BlockCopy(src, offset, _bodyBuffer, 0, (int)_dataSize);
            }
            else
            {
                this._bodyBuffer = src;
                _bodyOffset = offset;
            }
            offset += (int)_dataSize;
            // Taken from the bytes actually read, not recomputed by Resize.
            this._serializedSize = (uint)(offset - beginning);
            return offset - beginning;
        }

        /// <summary>
        /// dest needs SerializedSize free bytes from offset. A null body writes no data bytes.
        /// </summary>
        public virtual Int32 Serialize(byte[] dest, ref Int32 offset)
        {
            var beginning = offset;

            dest[offset++] = _sizeControlFieldValue;
            if (Fss > 0) SerializeVariableLengthUIntField(Fss, (uint)_fid, dest, ref offset);
            if (Tss > 0) SerializeVariableLengthUIntField(Tss, (uint)_baseType, dest, ref offset);
            if (Separated) SerializeVariableLengthUIntField(Dss, DataSize, dest, ref offset);
            if (_bodyBuffer != null)
            {
                System.Buffer.BlockCopy(_bodyBuffer, _bodyOffset, dest, offset, (int)DataSize);
                offset += (int)DataSize;
            }
            return offset - beginning;
        }
        
        /// <summary>
        /// Describes the field header only; subclasses add their value to this element.
        /// </summary>
        public virtual XElement GetXML()
        {
            var fieldElement = new XElement("Field",
                new XAttribute("fid", this.Fid),
                new XAttribute("id", (int)this.Fid),
                new XAttribute("type", this._baseType),
                new XAttribute("size", this._dataSize)
            );

            return fieldElement;
        }

        public override string ToString()
        {
            return base.ToString() + "(" + Fid.ToString() + ")";
        }
    }

}

using System;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    /// <summary>
    /// Base for fields whose value is one fixed-size struct, stored as its raw in-memory bytes in
    /// the body buffer.
    /// </summary>
    public abstract class ValueField<T> : FieldWithLazyParsingSupport<T>
        where T : struct
    {
        #region Construct
        /// <summary>
        /// The body buffer is filled at construction, so a new field is ready to send without
        /// further calls.
        /// </summary>
        public ValueField(FID fid, RepresentationType type, T value) : base (fid, type)
        {
            Value = value;
            // DataSize is the marshaled size of T, for example 8 for double and 2 for short.
            DataSize = (uint)Marshal.SizeOf(typeof(T));

            SerializeBlittableType(Value);
        }
        #endregion
        /// <summary>
        /// Called when a lazily parsed field is first read, and straight after a non-lazy
        /// DeSerialize.
        /// </summary>
        protected override void InitValueFromBuffer()
        {
            // find the beginning of body-buffer
            // refers to the body of buffer as soon as it changed by the parent class to the correct call.
            DeSerializeBlittableType(_bodyBuffer, _bodyOffset);
        }
        #region Serialize & De-Serialize
        /// <summary>
        /// Replaces the body buffer with a new array of DataSize bytes and writes the value at
        /// offset 0.
        /// </summary>
        protected void SerializeBlittableType(T value)
        {
            _bodyBuffer = new byte[DataSize];
            _bodyOffset = 0;
            // Alloc a pointer to the Field array (reverse marshaling)
            GCHandle handle = GCHandle.Alloc(_bodyBuffer, GCHandleType.Pinned);

            // Copy data from structure to IntPtr 
            IntPtr intptr = Marshal.UnsafeAddrOfPinnedArrayElement(_bodyBuffer, _bodyOffset);
            
            try
            {
                // The handle must stay pinned until the copy ends, which is why Free sits in
                // finally.
                Marshal.StructureToPtr(value, intptr, false);
            }
            finally
            {
                handle.Free();
            }
        }
        /// <summary>
        /// Reads T from src at offset and returns the number of bytes consumed, which is always
        /// DataSize.
        /// </summary>
        protected int DeSerializeBlittableType(byte[] src, int offset)
        {
            int startOffset = offset;
            GCHandle handle;
            IntPtr intptr;

            // check for alignment issues.
            if(Marshal.SizeOf(typeof(T)) > DataSize)
            {
                // A body shorter than T is widened through a temporary of T's size; only bodies of
                // up to 8 bytes are decoded this way.
                if(DataSize > 0x08)
                {
                    throw new IPCParsingException("Do not know how to decode");
                }
                
                // The temporary starts at zero, so bytes past DataSize read as zero, for example a
                // 4-byte body read into a ulong.
                handle = GCHandle.Alloc(new byte[Marshal.SizeOf(typeof(T))], GCHandleType.Pinned);
                Marshal.Copy(src, offset, handle.AddrOfPinnedObject(), (int)DataSize);
                intptr = handle.AddrOfPinnedObject();
            }
            else 
            {
                // When the body is at least as large as T, it is read in place from the pinned
                // source array.
                handle = GCHandle.Alloc(src, GCHandleType.Pinned);
                intptr = Marshal.UnsafeAddrOfPinnedArrayElement(src, offset);
            }

            try
            {
                // start from offset, so we won't need to deal with advancing the pointer.
                Value = (T) Marshal.PtrToStructure(intptr, typeof (T));
                offset += (int)DataSize;
            }
            finally
            {
                handle.Free();
            }

            return offset - startOffset;
        }
        #endregion

        #region AbstractField Methods
        public override XElement GetXML()
        {
            XElement element = base.GetXML();
            // The XML element holds only the value's text, with attributes coming from the base
            // element.
            element.SetValue(Value);
            return element;
        }
        public override string ToString()
        {
            return string.Format("{0}, value:{1}", base.ToString(), Value.ToString());
        }
        /// <summary>
        /// Lazy mode defers decoding and marks the field unparsed, so a bad body surfaces on first
        /// access instead of here.
        /// </summary>
        public override int DeSerialize(byte[] src, ref int offset, bool lazy)
        {
            int startOffset = offset;

            // The base call is expected to move offset past the field and set the body buffer and
            // offset that InitValueFromBuffer reads.
            base.DeSerialize(src, ref offset, lazy);
            
            if (!lazy)
            {
                InitValueFromBuffer();
            }
            else
            {
                IsParsed = false;
            }

            return offset - startOffset;
        }
        #endregion
    }
}

/*
 * Builds, serializes and parses IPC messages as a fixed header followed by a sequence of fields.
 * Append keeps two views in step: an ordered list used for serialization, enumeration and XML, and
 * a per-FID index used for lookups. Each append also grows both the running message size and the
 * header's body size. Parsing reads a header, then creates field objects by FID until the body
 * length is used up, appending each one. After parsing, the message is marked immutable. Source,
 * destination, sender and message id are read from the fields on first access and cached.
 */
using System.Collections.Generic;
using System.Collections;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;
using System.IO;
using System;
using System.Linq;
using System.Xml.Linq;
using BELLALIN.Interfaces.Logging;

namespace BELLALIN.IPC
{
	public class FieldsContainerMessage : IPCMessage, IEnumerable<AbstractField>
    {
        /// <summary>
        /// Read from the fields on first access and then cached, whatever value came back.
        /// </summary>
        private ulong? _messageId;
        public override ulong MessageId
        {
            get
            {
                if (!_messageId.HasValue)
                {
                    _messageId = IpcMessageId.GetValueFromMessage(this);
                }
                return _messageId.Value;
            }
        }

        private IPCAddress _sourceAddress;
		/// <summary>
		/// Cached only when non-null, so a null result is looked up again on the next read.
		/// Destination and Sender behave the same way.
		/// </summary>
		public IPCAddress Source
		{
			get
			{
				if (_sourceAddress == null)
				{
					_sourceAddress = SourceAddress.GetValueFromMessage(this);
				}
				return _sourceAddress; 
			}
		}
		
		private IPCAddress _destinationAddress;
		public IPCAddress Destination
		{
			get
			{
				if (_destinationAddress == null)
				{
					_destinationAddress = DestinationAddress.GetValueFromMessage(this);
				}
				return _destinationAddress;
			}
		}

		private IPCAddress _senderAddress;
		public IPCAddress Sender
		{
			get
			{
				if (_senderAddress == null)
				{
					_senderAddress = SenderAddress.GetValueFromMessage(this);
				}
				return _senderAddress;
			}
		}

		/// <summary>
		/// Set after every deserialization. While it is true, Append, DeSerialize and
		/// DeserializeBody throw.
		/// </summary>
		private bool _immutable= false;
		public bool Immutable 
		{
			get
			{
				return _immutable;
			}

            set
            {
                _immutable = value;
            }

        }

        /// <summary>
        /// The size field counts header plus body. Setting BodySize keeps it current, but setting
        /// SizeFieldValue directly does not change BodySize.
        /// </summary>
        public class Header
        {
            public struct HeaderLayout
            {
                public int version;
                public int type;
                public int size;
            }

            /// <summary>
            /// Three int fields, so Marshal.SizeOf gives 12 bytes, the header's wire length.
            /// </summary>
            private static readonly int _serializedSize = System.Runtime.InteropServices.Marshal.SizeOf(typeof(HeaderLayout));

            private IPCMessageVersion _versionFieldValue;
            internal IPCMessageVersion VersionFieldValue
            {
                get
                {
                    return _versionFieldValue;
                }
                set
                {
                    _versionFieldValue = value;
                }
            }

            private BELLALIN.Types.MessageTypes _typeFieldValue;
            public BELLALIN.Types.MessageTypes TypeFieldValue
            {
                get { return _typeFieldValue; }

                set { _typeFieldValue = value; }
            }

            private int _bodySize;
            public int BodySize
            {
                get
                {
                    return _bodySize;
                }

                set
                {
                    _bodySize = value;
                    // Example: a body of 20 bytes makes the size field 12 + 20 = 32.
                    Recalculate();
                }
            }

            private int _sizeFieldValue;
            public int SizeFieldValue
            {
                get
                {
                    return _sizeFieldValue;
                }

                set
                {
                    _sizeFieldValue = value;
                }
            }

            public Header(MessageTypes type = MessageTypes.INVALID)
            {
                _versionFieldValue = IPCMessageVersion.RegularMessage;
                _typeFieldValue = type;

                Recalculate();
            }

            private void Recalculate()
            {
                _sizeFieldValue = _serializedSize + _bodySize;
            }

            public int Serialize(byte[] dest, ref int offset)
            {
                HeaderLayout l = new HeaderLayout();
                l.version = (int)_versionFieldValue;
                l.type = (int)_typeFieldValue;
                l.size = _sizeFieldValue;

                return Utils.SerializeLayout(dest, ref offset, l);
            }

            /// <summary>
            /// Derives the body size from the size field: a size of 40 gives a body of 28. A size
            /// below 12 gives a negative body, which DeserializeBody rejects. Returns the header
            /// length only.
            /// </summary>
            public int DeSerialize(byte[] src, ref int offset)
            {
                HeaderLayout l = new HeaderLayout();

                Utils.DeSerializeLayout(src, ref offset, ref l);

                _versionFieldValue = (IPCMessageVersion)l.version;
                _typeFieldValue = (MessageTypes)l.type;
                _sizeFieldValue = l.size;

                _bodySize = _sizeFieldValue - _serializedSize;
                return SerializedSize;
            }

            public int SerializedSize { get { return _serializedSize; } }
        }

        /// <summary>
        /// Static and shared by every message. It maps a FID to the field class that parsing
        /// instantiates.
        /// </summary>
        private static FidsDictionary _fidsDictionary = new FidsDictionary();

        private List<AbstractField> _allFieldsInOrder= new List<AbstractField>();
        /// <summary>
        /// Per-FID lists keep arrival order, so GetFirst returns the earliest appended field with
        /// that FID.
        /// </summary>
        private Dictionary<FID, LinkedList<AbstractField>> _fastIndex = new Dictionary<FID, LinkedList<AbstractField>>();


        private Header _header;
        /// <summary>
        /// Running total of header plus fields. It starts at the header size and grows in Append.
        /// </summary>
        private int _serializedSize;

		public FieldsContainerMessage(MessageTypes type)
            : base(type)
        {
            _header = new Header(type);
            _serializedSize = _header.SerializedSize;
		}

		/// <summary>
		/// Source and Sender are both seeded with sourceAddress, so neither getter reads the
		/// fields.
		/// </summary>
		internal FieldsContainerMessage(MessageTypes type, IPCAddress sourceAddress, IPCAddress destinationAddress) : base(type)
		{
			_header = new Header(type);

            _serializedSize = _header.SerializedSize;
			_senderAddress = _sourceAddress = sourceAddress;
			_destinationAddress = destinationAddress;

		}
		
		public FieldsContainerMessage()
			: this(MessageTypes.INVALID)
        {
		}

        public FieldsContainerMessage(string fileName, bool lazy = false) : this(MessageTypes.INVALID)
        {
            byte[] bytesread = System.IO.File.ReadAllBytes(fileName);
            int fileOffset = 0;
            DeSerialize(bytesread, ref fileOffset, lazy);
            Immutable = true;

        }

        public FieldsContainerMessage(byte[] array, bool lazy = false) : this(MessageTypes.INVALID)
        {
            int offset = 0;
            DeSerialize(array, ref offset, lazy);
            Immutable = true;

        }

        /// <summary>
        /// The buffer is exactly SerializedSize bytes. FileMode.Create replaces any existing file.
        /// </summary>
        public void DumpToFile(string filename)
        {
            FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
            byte[] buff = new byte[this.SerializedSize];
            int dst_offset = 0;
            this.Serialize(buff, ref dst_offset);
            fs.Write(buff, 0, buff.Length);
            fs.Close();
        }

        /// <summary>
        /// Returns the stored list itself, not a copy, or null when no field has this FID.
        /// </summary>
        public LinkedList<AbstractField> this[FID key]
		{
			get 
			{
				if (_fastIndex.ContainsKey(key))
				{
					return _fastIndex[key];
				}
				else
				{
					return null;
				}
			}
		}

		public AbstractField GetFirst(FID key)
		{
			if (_fastIndex.ContainsKey(key) && _fastIndex[key].Count > 0)
			{
                return _fastIndex[key].ElementAt(0);
			}
            return null;

        }

		public FieldsContainerMessage AppendField(AbstractField f)
		{
			return Append(f);
		}

		/// <summary>
		/// Throws a plain Exception when the message is immutable and returns this, so calls can be
		/// chained. Example: a 12-byte header plus fields of 5 and 7 bytes makes SerializedSize 24
		/// and the header size field 24.
		/// </summary>
		public FieldsContainerMessage Append(AbstractField f)
		{
            if (Immutable)
            {
                throw new Exception("Cannot change immutable field");
            }
            _allFieldsInOrder.Add(f);

            if (!_fastIndex.ContainsKey(f.Fid))
            {
                _fastIndex[f.Fid] = new LinkedList<AbstractField>();
            }

            _fastIndex[f.Fid].AddLast(f);

            _serializedSize += (int) f.SerializedSize;
            _header.BodySize += (int) f.SerializedSize;
            IpcLogger.Log(DebugLevelType.DEBUG_LEVEL5, "Append {0} ", f);
            return this;
		}

		/// <summary>
		/// Parses into a separate header, then the body, and returns 12 plus the body size. Offset
		/// ends just past the message.
		/// </summary>
		public override int DeSerialize(byte[] src, ref int offset, bool lazy)
		{
			if (Immutable)
			{
				throw new IPCException("Attempt to change immutable message");
			}

			Header incomingHeader = new Header();
            int returnValue = incomingHeader.DeSerialize(src, ref offset);

            returnValue += DeserializeBody(src, incomingHeader, ref offset, lazy);

            Immutable = true;

            return returnValue;
		}

		/// <summary>
		/// Rejects a destination array shorter than the whole message. Writes the header, then the
		/// fields in append order, and returns the bytes written.
		/// </summary>
		public override int Serialize(byte[] dest, ref int offset)
		{

			int _startOffset = offset;

			if (dest.Length < _serializedSize)
			{
				throw new ArgumentOutOfRangeException();
			}
            _header.Serialize(dest, ref offset);
            
            foreach( var field in _allFieldsInOrder)
			{
                field.Serialize(dest, ref offset);
			}

			return (offset - _startOffset);

		}

		public int DeserializeBody(byte[] src, Header header, ref int offset, bool lazy=false)
		{
			if (Immutable)
			{
				throw new IPCException("Attempt to change immutable message");
			}
			// Type, version and size are copied into a fresh header whose BodySize starts at 0.
			// Each AppendField below adds to it, so the final size field is recomputed from the
			// parsed fields.
			_header = new Header();
            _header.TypeFieldValue = header.TypeFieldValue;
            _header.VersionFieldValue = header.VersionFieldValue;
            _header.SizeFieldValue = header.SizeFieldValue;
			_messageType = header.TypeFieldValue;

            // Negative when the incoming size field is below the 12-byte header.
            if (header.BodySize < 0)
            {
                throw new IPCParsingException("invalid message size:" + header.SizeFieldValue);
            }

            if (header.BodySize > src.Length - offset)
            {
                throw new IPCParsingException("buffer is less than message size buf:" + header.BodySize + " msg.size:" + src.Length);
            }

            int end;

            // Lazy or not, we deserialize only the required body restricting the deserialization
            // operation to the message size.
            end = offset + header.BodySize;

            // Stops at offset + body size, not at the buffer end. Example: offset 12 and a body of
            // 28 end parsing at 40, even if src is longer.
            while (offset < end)
            {
                AbstractField f;
                FID currentFid = AbstractField.GetFid(src, offset);
                Type type = _fidsDictionary[currentFid];
                // An unknown FID still becomes a plain AbstractField, so its bytes are consumed
                // and kept.
                if (type == null)
                {
                    f = new AbstractField();
                }
                else
                {
                    f = (AbstractField)Activator.CreateInstance(type);
                }
                int fieldStart = offset;
                f.DeSerialize(src, ref offset, lazy);
                // A field that does not advance the offset would loop forever, so this case is
                // rejected.
                if (offset <= fieldStart)
                {
                    throw new IPCParsingException("invalid field at offset:" + fieldStart);
                }
                AppendField(f);
            }

            // Set only after the loop, because AppendField refuses once Immutable is true.
            Immutable = true;

			return (header.BodySize);
		}

		public override int SerializedSize
        {
            get { return _serializedSize; }
        }

		public IEnumerator<AbstractField> GetEnumerator()
		{
			return _allFieldsInOrder.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <summary>
		/// Fields whose GetXML returns null are left out of the element.
		/// </summary>
		public XElement GetXML()
		{
			var x = new XElement("IPCMessage", 
				new XAttribute("type", MessageType),
				new XAttribute("typeid", (int)MessageType),
                new XAttribute("size", this.SerializedSize));

			foreach (var f in _allFieldsInOrder)
			{
				var fx = f.GetXML();

				if (fx != null)
				{
					x.Add(fx);
				}
			}

			return x;
		}
    }
}

/*
 * Carries a whole FieldsContainerMessage as the body of one field. Building from a message
 * serializes it into a new buffer and then parses that buffer back into Value. Parsing from the
 * wire reads the field header through AbstractField. It then either decodes the inner message at
 * once or, when lazy, sets IsParsed to false and leaves decoding to the parameterless
 * InitValueFromBuffer, which does a shallow body parse.
 */
using System.Xml.Linq;
using BELLALIN.Types;

namespace BELLALIN.IPC.Fields
{
    public class EmbeddedMessageField : FieldWithLazyParsingSupport<FieldsContainerMessage>
    {
        public EmbeddedMessageField()
            : base(FID.embeddedMessage, RepresentationType.RAW_BINARY_MESSAGE) { }

        public EmbeddedMessageField(AbstractField other): base(other) {
            this.InitValueFromBuffer(false);
        }

        public EmbeddedMessageField(FID fid = FID.embeddedMessage, FieldsContainerMessage m = null,
                        RepresentationType type = RepresentationType.RAW_BINARY_MESSAGE)
            : base (fid, type)
        {
            if (m == null) return;

            // DataSize is set after the buffer is replaced so Resize sizes the header for the
            // serialized message.
            _bodyBuffer = new byte[m.SerializedSize];
            var i = 0;
            m.Serialize(_bodyBuffer, ref i);
            DataSize = (uint)BodyBuffer.Length;

            this.InitValueFromBuffer(false);
        }
        /// <summary>
        /// Reads the inner message header at _bodyOffset, then its body from the same buffer, and
        /// passes shallowInit on to DeserializeBody.
        /// </summary>
        protected void InitValueFromBuffer(bool shallowInit)
        {
            var o = _bodyOffset;
            var hdr = new FieldsContainerMessage.Header(MessageTypes.NONE);
            hdr.DeSerialize(this.BodyBuffer, ref o);

            Value = new FieldsContainerMessage();
            Value.DeserializeBody(this.BodyBuffer, hdr, ref o, shallowInit);
        }

        protected override void InitValueFromBuffer()
        {
            this.InitValueFromBuffer(true);
        }

        public override int DeSerialize(byte[] src, ref int offset, bool lazy)
        {
            var beginning = offset;
            base.DeSerialize(src, ref offset, lazy);

            if (!lazy) this.InitValueFromBuffer(false);
            else IsParsed = false;

            return offset - beginning;
        }
        public override XElement GetXML()
        {
            var fieldElement = new XElement("Field", new XAttribute("fid", this.Fid),
                new XAttribute("id",(int)this.Fid),
                new XAttribute("type", this.BaseType),
                new XAttribute("size", this.DataSize));

            // A null Value shows as an EMPTY child element.
            fieldElement.Add((this.Value != null) ? this.Value.GetXML() : XElement.Parse("<EMPTY/>"));
            return fieldElement;
        }
    }
}

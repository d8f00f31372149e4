using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BELLALIN.IPC;
using BELLALIN.IPC.Adaptors;
using BELLALIN.IPC.Fields;
using BELLALIN.Types;
using BELLALIN.Types.Transports.Common;
using Xunit;

namespace BackEnd.Tests.IPC
{
    [MessageType(MessageTypes.CALLER_INFO_CONTRACT)]
    public class CallerData : IMsgData
    {
        [FieldId(FID.FID_CALLER_ANI)] public string Ani { get; set; }
    }

    public class AgentData : IMsgData
    {
        [FieldId(FID.FID_AGENT_FIRST_NAME)] public string First { get; set; }
    }

    public class CallData : IMsgData
    {
        [FieldId(FID.FID_TENANT_ID, true)] public int Tenant { get; set; }
        [FieldId(FID.FID_CALLER_NAME)] public string CallerName { get; set; }
        [Sequence(FID.FID_SKILLNAME)] public List<string> Skills { get; set; }
        [PatternItem] public AgentData Agent { get; set; }
        [PatternSequence] public List<AgentData> Others { get; set; }
        [FieldId(FID.FID_CALLER_INFO)] public CallerData Caller { get; set; }
        [List(FID.FID_SKILLS_LIST, FID.FID_SKILLNAME)] public string[] SkillList { get; set; }
    }

    public class ClientListData : IMsgData
    {
        [List(FID.FID_SKILLS_LIST, FID.FID_CLIENT_ID)] public List<uint> Ids { get; set; }
        [List(FID.FID_SKILLS_LIST, FID.FID_CLIENT_ID, false, typeof(uint))] public int[] Others { get; set; }
    }

    public class MandatoryData : IMsgData
    {
        [FieldId(FID.FID_CALLER_NAME, true)] public string CallerName { get; set; }
    }

    public class BadSequenceData : IMsgData
    {
        [PatternSequence] public List<object> Items { get; set; }
    }

    public class RawData : IMsgData
    {
        [RawMessage] public FieldsContainerMessage Raw { get; set; }
    }

    public class MessageTests
    {
        private static string Text(FieldsContainerMessage m, FID fid) => ((StringField)m.GetFirst(fid)).Value;

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Message_SerializedAndParsedBack_KeepsItsFields(bool lazy)
        {
            var sender = new IPCAddress(ApplicationTypes.TP, 7);
            var msg = new FieldsContainerMessage(MessageTypes.ECHO)
                .Append(new IpcMessageId(0x1122334455667788))
                .Append(new AgentFirstName("Dana"))
                .Append(new TenantId(-5))
                .Append(new IsTransfer(true))
                .Append(new SenderAddress(sender))
                .Append(new CallerInfo(new FieldsContainerMessage(MessageTypes.NONE).Append(new CallerANI("0501234567"))));
            string file = Path.GetTempFileName();
            try
            {
                msg.DumpToFile(file);
                var back = new FieldsContainerMessage(file, lazy);

                Assert.Equal(MessageTypes.ECHO, back.MessageType);
                Assert.Equal(msg.SerializedSize, back.SerializedSize);
                Assert.Equal(0x1122334455667788UL, back.MessageId);
                Assert.Equal(sender, back.Sender);
                Assert.Equal("Dana", Text(back, AgentFirstName._fid));
                Assert.Equal(-5, ((Int32Field)back[TenantId._fid].First.Value).Value);
                Assert.True(((BooleanField)back.GetFirst(IsTransfer._fid)).Value);
                var inner = ((EmbeddedMessageField)back.GetFirst(CallerInfo._fid)).Value;
                Assert.Equal("0501234567", Text(inner, CallerANI._fid));
                Assert.Null(back[CallerName._fid]);
                string xml = back.GetXML().ToString();
                Assert.Contains("Dana", xml);
                Assert.Contains("0501234567", xml);
                Assert.Throws<Exception>(() => back.Append(new CallerName("x")));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void Message_TruncatedBuffer_IsRejected()
        {
            var msg = new FieldsContainerMessage(MessageTypes.ECHO).Append(new AgentFirstName("Dana"));
            var buffer = new byte[msg.SerializedSize];
            int offset = 0;
            msg.Serialize(buffer, ref offset);
            Assert.Throws<IPCParsingException>(() => new FieldsContainerMessage(buffer.Take(buffer.Length - 2).ToArray()));
        }

        [Fact]
        public void Message_ParsedFromABufferHoldingTwo_StopsAtItsOwnBody()
        {
            var first = new FieldsContainerMessage(MessageTypes.ECHO).Append(new AgentFirstName("Dana"));
            var second = new FieldsContainerMessage(MessageTypes.ECHO_ACK).Append(new AgentLastName("Levi"));
            var buffer = new byte[first.SerializedSize + second.SerializedSize];
            int offset = 0;
            first.Serialize(buffer, ref offset);
            second.Serialize(buffer, ref offset);

            offset = 0;
            var back = new FieldsContainerMessage();
            back.DeSerialize(buffer, ref offset, false);
            Assert.Equal(first.SerializedSize, offset);
            Assert.Null(back[AgentLastName._fid]);
            var next = new FieldsContainerMessage();
            next.DeSerialize(buffer, ref offset, false);
            Assert.Equal(MessageTypes.ECHO_ACK, next.MessageType);
            Assert.Equal("Levi", Text(next, AgentLastName._fid));
        }

        [Fact]
        public void Field_ParsedLazily_ReportsTheParsedValue()
        {
            var wire = new AgentFirstName("Dana");
            var buffer = new byte[wire.SerializedSize];
            int offset = 0;
            wire.Serialize(buffer, ref offset);
            var field = new AgentFirstName("stale");
            offset = 0;
            field.DeSerialize(buffer, ref offset, true);
            Assert.Equal("Dana", field.Value);

            var media = new MediaStreamType(MediaStreamTypes.MEDIASTREAM_VOIP);
            buffer = new byte[media.SerializedSize];
            offset = 0;
            media.Serialize(buffer, ref offset);
            foreach (bool lazy in new[] { false, true })
            {
                var parsed = new MediaStreamType();
                offset = 0;
                parsed.DeSerialize(buffer, ref offset, lazy);
                Assert.Equal(MediaStreamTypes.MEDIASTREAM_VOIP, parsed.EnumValue);
            }

            // A TCP address (type 2) whose last octet is over 127 packs into a negative int.
            var address = new SenderAddress(new IPCAddress(ApplicationTypes.TP, 1));
            buffer = new byte[address.SerializedSize];
            offset = 0;
            address.Serialize(buffer, ref offset);
            int body = buffer.Length - (int)address.DataSize;
            BitConverter.GetBytes(2).CopyTo(buffer, body);
            new byte[] { 10, 0, 0, 200 }.CopyTo(buffer, body + 8);
            BitConverter.GetBytes(5060).CopyTo(buffer, body + 12);
            var tcp = new SenderAddress();
            offset = 0;
            tcp.DeSerialize(buffer, ref offset, false);
            Assert.Equal(new IPCAddress("10.0.0.200", 5060), tcp.IpcAddress);
        }

        [Fact]
        public void FidsDictionary_ConstructsTheFieldClassOfAFid()
        {
            var dictionary = new FidsDictionary();
            dictionary.ConstructField(AgentFirstName._fid, "Dana", out AbstractField field);
            Assert.Equal("Dana", Assert.IsType<AgentFirstName>(field).Value);
            dictionary.ConstructField(TenantId._fid, 12, out field);
            Assert.Equal(12, Assert.IsType<TenantId>(field).Value);
            Assert.True(dictionary.IsEmbeddedMessageField(CallerInfo._fid, out MessageTypes type));
            Assert.Equal(MessageTypes.CisEventICallerInfo, type);
            Assert.False(dictionary.IsEmbeddedMessageField(TenantId._fid, out type));
        }

        [Fact]
        public void ConvertToFcm_WritesTheAttributedProperties()
        {
            var data = new CallData
            {
                Tenant = 3,
                Skills = new List<string> { "sales", "support" },
                Agent = new AgentData { First = "Dana" },
                Others = new List<AgentData> { new AgentData { First = "Eli" }, new AgentData { First = "Gil" } },
                Caller = new CallerData { Ani = "0501234567" },
                SkillList = new[] { "a", "b", "c" }
            };

            var fcm = new OutgoingContractAdaptor().ConvertToFcm(data, MessageTypes.ECHO, 42);

            Assert.Equal(MessageTypes.ECHO, fcm.MessageType);
            Assert.Equal(42UL, fcm.MessageId);
            Assert.Equal(3, ((TenantId)fcm.GetFirst(TenantId._fid)).Value);
            Assert.Null(fcm[CallerName._fid]);
            Assert.Equal(new[] { "sales", "support" }, fcm[SkillName._fid].Select(f => ((StringField)f).Value));
            Assert.Equal(new[] { "Dana", "Eli", "Gil" }, fcm[AgentFirstName._fid].Select(f => ((StringField)f).Value));
            var caller = ((EmbeddedMessageField)fcm.GetFirst(CallerInfo._fid)).Value;
            Assert.Equal(MessageTypes.CALLER_INFO_CONTRACT, caller.MessageType);
            Assert.Equal("0501234567", Text(caller, CallerANI._fid));
            var list = ((EmbeddedMessageField)fcm.GetFirst(SkillsList._fid)).Value;
            Assert.Equal(MessageTypes.CisEventISkillData, list.MessageType);
            Assert.Equal(new[] { "a", "b", "c" }, list[SkillName._fid].Select(f => ((StringField)f).Value));
        }

        [Fact]
        public void ConvertToFcm_WritesGenericLists_AndItemsOfTheCompatibleValueType()
        {
            var fcm = new OutgoingContractAdaptor().ConvertToFcm(new ClientListData { Ids = new List<uint> { 4, 5 }, Others = new[] { 6 } }, MessageTypes.ECHO);
            var lists = fcm[SkillsList._fid].Select(f => ((EmbeddedMessageField)f).Value[ClientId._fid].Select(i => ((ClientId)i).Value));
            Assert.Equal(new[] { new uint[] { 4, 5 }, new uint[] { 6 } }, lists);
        }

        [Fact]
        public void ConvertToFcm_ReturnsRawMessages_AndRejectsMissingOrWrongData()
        {
            var adaptor = new OutgoingContractAdaptor();
            var raw = new FieldsContainerMessage(MessageTypes.ECHO);
            Assert.Same(raw, adaptor.ConvertToFcm(new RawData { Raw = raw }, MessageTypes.ECHO_ACK));
            Assert.Throws<MissingFieldException>(() => adaptor.ConvertToFcm(new MandatoryData(), MessageTypes.ECHO));
            Assert.Throws<ArgumentException>(() => adaptor.ConvertToFcm(new BadSequenceData { Items = new List<object> { "x" } }, MessageTypes.ECHO));
        }
    }
}

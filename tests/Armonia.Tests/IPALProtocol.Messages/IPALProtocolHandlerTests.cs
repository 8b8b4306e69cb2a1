using System.Reflection;
using DalroVio.Audio.Common.Operations;
using DalroVio.Network;
using IPALCommon.ProtocolData;
using IPALProtocol;
using IPALProtocol.Commands;
using IPALProtocol.Operations;
using Xunit;

namespace Armonia.Tests.IPAL
{
    public class IPALProtocolHandlerTests
    {
        private readonly IPALProtocolHandler m_handler = new IPALProtocolHandler();

        // A device found at bus address 07 (the sender id its replies carry); discovery sets it on the entity.
        private static ConversionContext Device()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "IPAL|1", "IPAL", "1" }, null);
            typeof(RemoteEntity).GetProperty(nameof(RemoteEntity.ProtocolId)).SetValue(entity, "07");
            return new ConversionContext(entity);
        }

        // A reply from address 07: STX, "07", message id, model "I0", payload, checksum, ETX, reserved bytes escaped.
        private static byte[] Reply(byte id, IEnumerable<byte> payload)
        {
            var raw = new List<byte> { 0x02, (byte)'0', (byte)'7', id, 0x49, 0x30 };
            raw.AddRange(payload);
            byte cks = 0;
            raw.ForEach(b => cks ^= b);
            raw.Add(cks is 0 or 2 or 3 ? (byte)(cks + 0x0a) : cks);
            var frame = new List<byte> { 0x02 };
            foreach (var b in raw.Skip(1))
                frame.AddRange(b is 2 or 3 or 0x1b or 0x7b or 0x7d ? new[] { (byte)0x1b, (byte)(b + 0x40) } : new[] { b });
            frame.Add(0x03);
            return frame.ToArray();
        }

        private IEnumerable<DalroVio.Entities.Operation> Answer(ConversionContext context, DalroVio.Network.Messages.OutgoingMessage request, byte[] reply)
        {
            var entries = m_handler.Slice(null, reply, 0, reply.Length);
            Assert.Single(entries);
            return m_handler.Convert(context, request, m_handler.Translate(null, entries[0])).ToList();
        }

        [Fact]
        public void DspParameterRead_IsFramedWithAddressSubCommandBoardAndChecksum()
        {
            var request = m_handler.Convert(Device(), new GetChannelDelayCommand()).Single();

            // STX "07" 'x' "04" 'G' Delay(0x81) pad, XOR checksum, ETX
            Assert.Equal(new byte[] { 0x02, 0x30, 0x37, 0x78, 0x30, 0x34, 0x47, 0x81, 0x00, 0xBF, 0x03 }, request.Encode());
        }

        [Fact]
        public void NameRead_ReplyIsUnescapedAndDecoded()
        {
            var context = Device();
            var request = m_handler.Convert(context, new GetNameCommand()).Single();
            var name = new byte[80];
            "Amp{1}"u8.ToArray().CopyTo(name, 0);   // '{' and '}' travel escaped

            var ops = Answer(context, request, Reply(0x52, BitConverter.GetBytes((short)10).Concat(BitConverter.GetBytes((short)80)).Concat(name)));

            Assert.Equal("Amp{1}", Assert.IsType<GetNameOperation>(Assert.Single(ops)).Value);
        }

        // A single-parameter read is answered with the value the request asked for; a set the device refuses
        // (one result byte) is rejected.
        [Fact]
        public void DspParameterReply_GivesTheRequestsParameter_AndARefusedSetIsRejected()
        {
            var context = Device();
            var read = m_handler.Convert(context, new GetChannelDelayCommand()).Single();
            var value = new byte[8];
            BitConverter.GetBytes((short)480).CopyTo(value, 0);

            var delay = Assert.IsType<GetChannelDelayOperation>(Assert.Single(Answer(context, read, Reply(0x78, new byte[] { 0x30, 0x34, 0x47 }.Concat(value)))));
            Assert.Equal((short)480, delay.Value);

            var setAll = m_handler.Convert(context, new SetDSPAllParamsLimiterCommand("7", new LimiterParameters())).Single();
            // the set reply's result byte: 0 the device's refusal, 1 its acceptance
            Assert.IsType<ReportReject>(Assert.Single(Answer(context, setAll, Reply(0x78, new byte[] { 0x30, 0x34, 0x6A, 0 }))));
            Assert.IsType<ReportAccept>(Assert.Single(Answer(context, setAll, Reply(0x78, new byte[] { 0x30, 0x34, 0x6A, 1 }))));
        }

        [Fact]
        public void EqualizerBlockReply_IsPickedByItsTag()
        {
            var payload = new List<byte> { 0x30, 0x34, 0x43, 0xFE, 0xEF, 0x01, 0x00, 0x01, 0x02, 0x00 };   // "04" 'C' tag 0xEFFE, version 1, crossover 1: on, LinkwitzRiley
            payload.AddRange(BitConverter.GetBytes(24f));    // slope
            payload.AddRange(BitConverter.GetBytes(120f));   // frequency
            payload.AddRange(new byte[11 + 16 * 23]);

            var op = Assert.IsType<DSPAllParametersEqualizerOperation>(Assert.Single(Answer(Device(), null, Reply(0x78, payload))));

            Assert.Equal(IPALParameters.EnableDisableType.Enabled, op.Data.CrossOverFilters[0].Enabled);
            Assert.Equal(IPALParameters.CrossOverFilterType.LinkwitzRiley, op.Data.CrossOverFilters[0].Align);
            Assert.Equal(120f, op.Data.CrossOverFilters[0].Frequency);
        }

        [Fact]
        public void LimiterSetAll_SendsTheEnabledFlagAsOneOrZero()
        {
            var p = new LimiterParameters();
            p.CurrentLimiter.Enabled = IPALParameters.EnableDisableType.Enabled;

            var bytes = m_handler.Convert(Device(), new SetDSPAllParamsLimiterCommand("7", p)).Single().Encode();

            // after STX "07" 'x' "04" 'j' "03" 0xCADE "01": one 11-byte block a limiter
            Assert.Equal(new byte[] { 0x6A, 0x30, 0x33, 0xDE, 0xCA, 0x30, 0x31, 0x01 }, bytes.Skip(6).Take(8));
            Assert.Equal(0x00, bytes[13 + 11]);
        }

        // A firmware block goes out with step byte 0x00 and the finishing message with 0x01
        // (TransferFirmwareStep), after STX "07" and command 'F' (70).
        [Fact]
        public void FirmwareTransfer_SendsTheStepAsAByte()
        {
            var block = m_handler.Convert(Device(), new FirmwareDSPTransferBlockCommand(0x100, 2, new byte[] { 0x11, 0x22 })).Single().Encode();
            var finish = m_handler.Convert(Device(), new FirmwareDSPFinalizeCommand(2, 0x33)).Single().Encode();

            Assert.Equal(new byte[] { 0x46, 0x00 }, block.Skip(3).Take(2));
            Assert.Equal(new byte[] { 0x46, 0x01 }, finish.Skip(3).Take(2));
        }

        [Theory]
        [InlineData(false)]   // checksum byte spoiled
        [InlineData(true)]    // frame shorter than the 8-byte minimum
        public void DamagedFrames_AreDropped(bool shortFrame)
        {
            var frame = shortFrame ? new byte[] { 0x02, 0x30, 0x37, 0x52, 0x0A, 0x03 } : Reply(0x57, new byte[] { 10, 0, 80, 0 });
            if (!shortFrame) frame[^2] ^= 0x10;

            Assert.Empty(m_handler.Slice(null, frame, 0, frame.Length));
        }

        [Fact]
        public void SpareReply_ShorterThanItsDeclaredSize_IsRejected()
        {
            var context = Device();
            var request = m_handler.Convert(context, new GetNameCommand()).Single();

            var ops = Answer(context, request, Reply(0x52, new byte[] { 10, 0, 80, 0, 0x41, 0x42 }));

            Assert.IsType<ReportReject>(Assert.Single(ops));
        }
    }
}

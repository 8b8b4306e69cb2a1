using System.Reflection;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Commands.Read;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.MemoryMap;
using DalroVio.Audio.Common.QuattroCanaliNonDSP.Operations.Input;
using DalroVio.Audio.Protocols.QuattroCanaliNonDSP;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Messages;
using RcpUtilities = DalroVio.Audio.Network.Protocols.RCP.Utilities;
using Xunit;

namespace Armonia.Tests.QuattroCanali
{
    public class QuattroCanaliHandlerTests
    {
        private readonly ProtocolHandler m_handler = new ProtocolHandler();

        private DalroVio.Network.ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "QCA|1", "QCA", "1" }, null);
            return m_handler.CreateConversionContext(entity);
        }

        // A reply frame with a real CRC16 over the unescaped body: STX, "QCA" 1 0, tag, read sections, CRC, ETX.
        private static byte[] Reply(int tag, bool goodCrc, params (uint Address, float Value)[] sections)
        {
            var body = new List<byte> { 81, 67, 65, 1, 0 };
            body.AddRange(BitConverter.GetBytes(tag));
            foreach (var (address, value) in sections)
            {
                body.Add((byte)'R');
                body.AddRange(BitConverter.GetBytes(address));
                body.AddRange(BitConverter.GetBytes(4u));
                body.AddRange(BitConverter.GetBytes(value));
            }
            body.AddRange(BitConverter.GetBytes((ushort)(CRC16.Compute(0, body.ToArray()) ^ (goodCrc ? 0 : 1))));
            return new byte[] { 2 }.Concat(RcpUtilities.GetEscapedBuffer(body.ToArray(), 0, body.Count)).Append((byte)3).ToArray();
        }

        private IEnumerable<DalroVio.Entities.Operation> Answer(DalroVio.Network.ConversionContext context, OutgoingMessage request, byte[] reply)
        {
            var buffer = new byte[] { 0x41, 0x03 }.Concat(reply).ToArray();
            var entries = m_handler.Slice(null, buffer, 0, buffer.Length);
            return entries.SelectMany(e => m_handler.Convert(context, request, m_handler.Translate(null, e))).ToList();
        }

        [Fact]
        public void MaxOutputVoltage_CommandBecomesChannelReads_AndSlicedReplyBecomesOperation()
        {
            var context = Context();
            // The two-channel variant has no handler of its own: the handler of its base command serves it.
            var request = Assert.Single(m_handler.Convert(context, new Get2ChMaxOutputVoltageCommand()));
            var raw = RcpUtilities.GetUnescapedBuffer(request.Encode(), 1, request.Encode().Length - 2);
            // Tag, then one 9-byte read section a channel ('R', address, size), then the CRC.
            Assert.Equal(4 + 2 * 9 + 2, raw.Length);
            Assert.Equal((byte)'R', raw[4]);
            Assert.Equal(new MaxOutputVoltageAddresses(0).StartAddress, BitConverter.ToUInt32(raw, 5));
            Assert.Equal(new MaxOutputVoltageAddresses(1).StartAddress, BitConverter.ToUInt32(raw, 14));

            var reply = Reply(5, true, (new MaxOutputVoltageAddresses(0).StartAddress, 70f), (new MaxOutputVoltageAddresses(1).StartAddress, 100f));
            var operation = Assert.IsType<GetMaxOutputVoltageOperation>(Assert.Single(Answer(context, request, reply)));
            Assert.Equal(new[] { 70.0, 100.0 }, operation.MaxOutputVoltage);
        }

        [Fact]
        public void Reply_WithBadCrcIsDropped_AndReplyForOtherAddressesIsRejected()
        {
            var context = Context();
            var request = m_handler.Convert(context, new GetMaxOutputVoltageCommand(2)).Single();
            var ch0 = new MaxOutputVoltageAddresses(0).StartAddress;

            Assert.Empty(Answer(context, request, Reply(5, false, (ch0, 1f), (new MaxOutputVoltageAddresses(1).StartAddress, 2f))));

            var reject = Assert.IsType<ReportReject>(Assert.Single(Answer(context, request, Reply(5, true, (ch0, 1f), (new MaxOutputVoltageAddresses(2).StartAddress, 2f)))));
            Assert.Equal("Invalid Address", reject.Reason);
        }
    }
}

using System.Net;
using System.Reflection;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Nota;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Network;
using DalroVio.Network.Messages;
using Xunit;

namespace Armonia.Tests.Nota
{
    public class NotaProtocolHandlerTests
    {
        private readonly IProtocolHandler m_handler = new NotaProtocolHandler();

        private ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "NOTA|1", "NOTA", "1" }, null);
            return m_handler.CreateConversionContext(entity);
        }

        // Reply frame: version, ReqResp flag, tag, then 'R' address size and the data.
        private static byte[] Reply(int tag, uint address, uint size, byte[] data)
        {
            var frame = new List<byte> { 0, 1 };
            frame.AddRange(BitConverter.GetBytes(tag));
            frame.Add((byte)'R');
            frame.AddRange(BitConverter.GetBytes(address));
            frame.AddRange(BitConverter.GetBytes(size));
            frame.AddRange(data);
            return frame.ToArray();
        }

        private List<DalroVio.Entities.Operation> Answer(ConversionContext context, OutgoingMessage request, byte[] reply)
        {
            var entries = m_handler.Slice(null, reply, 0, reply.Length);
            return entries.SelectMany(e => m_handler.Convert(context, request, m_handler.Translate(null, e))).ToList();
        }

        private static byte[] NetworkData(string ip)
        {
            var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = new byte[area.Size];
            data[area.FindOffset(area.Mode)] = 0x04;
            area.IPAddress.GetBytes(IPAddress.Parse(ip)).ToArray().CopyTo(data, area.FindOffset(area.IPAddress));
            return data;
        }

        [Fact]
        public void NetworkStatus_CommandBecomesAreaRead_AndReplyBecomesInterface()
        {
            var context = Context();
            var request = m_handler.Convert(context, new GetNetworkStatusCommand()).Single();
            var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;

            var bytes = request.Encode();
            var tag = BitConverter.ToInt32(bytes, 2);
            Assert.Equal(new byte[] { 0, 0 }, bytes.Take(2));
            Assert.Equal(new[] { (byte)'R' }.Concat(BitConverter.GetBytes(area.StartAddress)).Concat(BitConverter.GetBytes(area.Size)), bytes.Skip(6));

            var operation = Assert.IsType<GetNetworkStatusOperation>(Answer(context, request, Reply(tag, area.StartAddress, area.Size, NetworkData("192.168.1.20"))).Single());
            var netInterface = Assert.Single(operation.Interfaces);
            Assert.Equal("eth0:static", netInterface.InterfaceId);
            Assert.Equal(IPAddress.Parse("192.168.1.20"), netInterface.Ip);
        }

        [Theory]
        [InlineData(0u, -1, "Invalid response")] // data shorter than the size the reply announces
        [InlineData(4u, 0, "Invalid Address")]   // reply for another address than the request read
        public void NetworkStatus_BadReplyIsRejected(uint addressShift, int dataCut, string error)
        {
            var context = Context();
            var request = m_handler.Convert(context, new GetNetworkStatusCommand()).Single();
            var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = NetworkData("10.0.0.1");

            var reply = Reply(BitConverter.ToInt32(request.Encode(), 2), area.StartAddress + addressShift, area.Size, data.Take(data.Length + dataCut).ToArray());

            // A short frame never slices as PBusX, so it is handed to Convert as the program's decoder reads it.
            var reject = Assert.IsType<ReportReject>(m_handler.Convert(context, request, new PBusXIncomingMessage(reply, 0, reply.Length)).Single());
            Assert.Equal(error, reject.Reason);
        }

        [Theory]
        [InlineData(true)]  // reboot: the audio-network module's reboot byte 0xAC
        [InlineData(false)] // nothing set: one zeroed write of the spare area
        public void SetDanteInfo_WritesOnlyWhatTheCommandSets(bool reboot)
        {
            var request = m_handler.Convert(Context(), new SetDanteInfoCommand { Reboot = reboot }).Single();
            var target = reboot ? NotaMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot : NotaMemoryMap.HiddenSpareArea;
            var expected = reboot ? new byte[] { 0xAC } : new byte[target.Size];

            var bytes = request.Encode();
            Assert.Equal(new[] { (byte)'W' }.Concat(BitConverter.GetBytes(target.StartAddress)).Concat(BitConverter.GetBytes(target.Size)).Concat(expected), bytes.Skip(6));
        }
    }
}

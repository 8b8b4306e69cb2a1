using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common.Flexa.Nota.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Nota;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.Nota
{
    internal static class NotaDevice
    {
        internal static readonly NotaProtocolHandler Handler = new NotaProtocolHandler();

        internal static ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "NOTA|1", "NOTA", "1" }, null);
            return Handler.CreateConversionContext(entity);
        }

        // Reply frame: version, ReqResp flag, tag, then 'R' address size and the data.
        internal static byte[] Reply(int tag, uint address, uint size, byte[] data) =>
            new byte[] { 0, 1 }.Concat(BitConverter.GetBytes(tag)).Append((byte)'R').Concat(BitConverter.GetBytes(address))
                .Concat(BitConverter.GetBytes(size)).Concat(data).ToArray();

        internal static List<Operation> Answer(ConversionContext context, DalroVio.Network.Messages.OutgoingMessage request, byte[] reply) =>
            Handler.Slice(null, reply, 0, reply.Length).SelectMany(e => Handler.Convert(context, request, Handler.Translate(null, e))).ToList();

        internal static byte[] NetworkData(string ip)
        {
            var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = new byte[area.Size];
            data[area.FindOffset(area.Mode)] = 0x04;
            area.IPAddress.GetBytes(IPAddress.Parse(ip)).ToArray().CopyTo(data, area.FindOffset(area.IPAddress));
            return data;
        }
    }

    public class NotaProtocolHandlerTests
    {
        private readonly NotaProtocolHandler m_handler = NotaDevice.Handler;

        [Theory]
        [InlineData(0u, -1, "Invalid response")] // data shorter than the size the reply announces
        [InlineData(4u, 0, "Invalid Address")]   // reply for another address than the request read
        public void NetworkStatus_BadReplyIsRejected(uint addressShift, int dataCut, string error)
        {
            var context = NotaDevice.Context();
            var request = m_handler.Convert(context, new GetNetworkStatusCommand()).Single();
            var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = NotaDevice.NetworkData("10.0.0.1");

            var reply = NotaDevice.Reply(BitConverter.ToInt32(request.Encode(), 2), area.StartAddress + addressShift, area.Size, data.Take(data.Length + dataCut).ToArray());

            // A short frame never slices as PBusX, so it is handed to Convert as the program's decoder reads it.
            var reject = Assert.IsType<ReportReject>(m_handler.Convert(context, request, new PBusXIncomingMessage(reply, 0, reply.Length)).Single());
            Assert.Equal(error, reject.Reason);
        }

        [Theory]
        [InlineData(true)]  // reboot: the audio-network module's reboot byte 0xAC
        [InlineData(false)] // nothing set: one zeroed write of the spare area
        public void SetDanteInfo_WritesOnlyWhatTheCommandSets(bool reboot)
        {
            var request = m_handler.Convert(NotaDevice.Context(), new SetDanteInfoCommand { Reboot = reboot }).Single();
            var target = reboot ? NotaMemoryMap.Map.AES67.AES67Settings.Reboot.Reboot : NotaMemoryMap.HiddenSpareArea;
            var expected = reboot ? new byte[] { 0xAC } : new byte[target.Size];

            var bytes = request.Encode();
            Assert.Equal(new[] { (byte)'W' }.Concat(BitConverter.GetBytes(target.StartAddress)).Concat(BitConverter.GetBytes(target.Size)).Concat(expected), bytes.Skip(6));
        }

        // Meters: the slow-meter read goes out as one PBusX meter request (the whole map fits); its
        // reply, routed by the request's areas, gives each alarm word's listed bits only (machine, first input, first
        // output), an unlisted machine bit setting nothing.
        [Fact]
        public void SlowMeters_ReplyGivesOnlyTheListedAlarmBits()
        {
            var context = NotaDevice.Context();
            var request = Assert.IsType<PBusXMeterRequest>(Assert.Single(m_handler.Convert(context, new ReadSlowMetersCommand())));
            var map = NotaMemoryMap.Map;
            var words = new Dictionary<uint, uint>
            {
                [map.MachineAlarms.StartAddress] = (uint)(NotaMemoryMap.MachineAlarms.HighOverTemperature | (NotaMemoryMap.MachineAlarms)0x80),
                [map.Inputs.GetFields().OfType<NotaArea.InputsArea.Inputs_Area>().First().SlowMeters.SlowMetersInputAlarms.StartAddress] = (uint)NotaMemoryMap.InputAlarms.Clip,
                [map.Outputs.GetFields().OfType<NotaArea.OutputsArea.Outputs_Area>().First().SlowMetersOutput.SlowMetersOutputAlarms.StartAddress] = (uint)NotaMemoryMap.OutputAlarms.LowLoadProt,
            };
            var reply = new byte[] { 0, 1 }.Concat(request.Encode().Skip(2).Take(4)).Concat(request.Collections.SelectMany(c =>
                new[] { (byte)'R' }.Concat(BitConverter.GetBytes(c.Address)).Concat(BitConverter.GetBytes(c.Size))
                    .Concat(BitConverter.GetBytes(words.GetValueOrDefault(c.Address))).Concat(new byte[c.Size - 4]))).ToArray();

            var slow = Assert.IsType<ReadingsSlowOperation>(Assert.Single(NotaDevice.Answer(context, request, reply)));

            Assert.Equal((false, false, true), (slow.AlarmStatus.GenericHwFault, slow.AlarmStatus.ModerateOverTemperature, slow.AlarmStatus.HighOverTemperature));
            var first = slow.ChannelAlarmStatuses[0];
            Assert.Equal((true, false, false, true, false), (first.Clip, first.PilotToneDetect, first.ProtectionUnrecoverable, first.LowLoadProt, first.LoadMonitor));
        }
    }

    [Collection("Network")]
    public class NotaNetworkTests
    {
        // The network status read goes through the communication manager on the HTTP link manager the
        // handler supports, as a PBusX datagram to the device's PBusX port (8082, fixed by the message) on 127.0.0.1;
        // the device's reply becomes the interface with its addressing mode and address.
        [Fact]
        public void NetworkStatus_ReachesTheDeviceAsAreaRead_AndItsReplyGivesTheInterface()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8082));
            peer.Client.ReceiveTimeout = 5000;
            var links = new HttpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), 8082, int.MaxValue, IPAddress.Parse("255.0.0.0"), "02:00:00:00:00:0B");
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(NotaDevice.Handler);
            manager.AddLinkManager(links);
            manager.Start();
            try
            {
                Assert.True(NotaDevice.Handler.Supports(links));
                var link = links.GetLink(new IPEndPoint(IPAddress.Loopback, 8082));
                Assert.True(manager.TryAddRemoteEntity(link.UniqueId, "NOTA|1", "1", "NOTA", null, "1"));
                manager.GetRemoteEntity("NOTA|1", out var entity);
                typeof(RemoteEntity).GetMethod("_SetCommunication", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(entity, new object[] { link, NotaDevice.Handler, "1", new DalroVio.Entities.Communication.CommunicationAddress(IPAddress.Loopback) });
                typeof(RemoteEntity).GetMethod("_SetConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entity, new object[] { true });
                var area = NotaMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
                byte[] sent = null;
                var device = Task.Run(() =>
                {
                    IPEndPoint from = null;
                    do sent = peer.Receive(ref from); while (sent.Length < 15 || sent[6] != (byte)'R');   // a text discovery may come first
                    var reply = NotaDevice.Reply(BitConverter.ToInt32(sent, 2), area.StartAddress, area.Size, NotaDevice.NetworkData("192.168.1.20"));
                    peer.Send(reply, reply.Length, from);
                });

                Assert.True(entity.ExecuteSync(new GetNetworkStatusCommand(), 3000, out Operation operation));

                Assert.True(device.Wait(1000));
                Assert.Equal(new byte[] { 0, 0 }, sent.Take(2));
                Assert.Equal(new[] { (byte)'R' }.Concat(BitConverter.GetBytes(area.StartAddress)).Concat(BitConverter.GetBytes(area.Size)), sent.Skip(6));
                var netInterface = Assert.Single(Assert.IsType<GetNetworkStatusOperation>(operation).Interfaces);
                Assert.Equal(("eth0:static", IPAddress.Parse("192.168.1.20")), (netInterface.InterfaceId, netInterface.Ip));
            }
            finally
            {
                manager.Stop();
            }
        }
    }

    [Collection("Caliburn IoC")]
    public class NotaPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the Nota plug-in out of its assembly's folder and
        // activating it hands the Nota handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheNotaPlugin_AndActivationRegistersItsHandler()
        {
            var assembly = typeof(NotaProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "Nota protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<NotaProtocolHandler>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

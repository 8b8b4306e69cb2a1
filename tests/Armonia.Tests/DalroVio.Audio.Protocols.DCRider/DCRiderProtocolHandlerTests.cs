using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Commands.PBusCommands;
using DalroVio.Audio.Common.Flexa.DCRider.MemoryMap;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.DCRider;
using DalroVio.Audio.Protocols.PBusX.Messages.Requests;
using DalroVio.Audio.Protocols.PBusX.Messages.Responses;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Http;
using DalroVio.Plugins;
using Xunit;

namespace Armonia.Tests.DCRider
{
    internal static class DCRiderDevice
    {
        internal static readonly DCRiderProtocolHandler Handler = new DCRiderProtocolHandler();

        internal static ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "DCR|1", "DCR", "1" }, null);
            return Handler.CreateConversionContext(entity);
        }

        // Reply frame: version, ReqResp flag, tag, then 'R' address size and the data.
        internal static byte[] Reply(int tag, uint address, uint size, byte[] data) =>
            new byte[] { 0, 1 }.Concat(BitConverter.GetBytes(tag)).Append((byte)'R').Concat(BitConverter.GetBytes(address))
                .Concat(BitConverter.GetBytes(size)).Concat(data).ToArray();

        // Reply to every area a request reads, in its order: the data the test gives for an address, else zeros.
        internal static byte[] ReplyTo(PBusXOutgoingMessage request, Dictionary<uint, byte[]> data) =>
            new byte[] { 0, 1 }.Concat(request.Encode().Skip(2).Take(4)).Concat(request.Collections.SelectMany(c =>
                new[] { (byte)'R' }.Concat(BitConverter.GetBytes(c.Address)).Concat(BitConverter.GetBytes(c.Size))
                    .Concat((data.GetValueOrDefault(c.Address) ?? Array.Empty<byte>()).Concat(new byte[c.Size]).Take((int)c.Size)))).ToArray();

        internal static byte[] NetworkData(string ip)
        {
            var area = DCRiderMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = new byte[area.Size];
            data[area.FindOffset(area.Mode)] = 0x04;
            area.IPAddress.GetBytes(IPAddress.Parse(ip)).ToArray().CopyTo(data, area.FindOffset(area.IPAddress));
            return data;
        }
    }

    public class DCRiderProtocolHandlerTests
    {
        private readonly DCRiderProtocolHandler m_handler = DCRiderDevice.Handler;

        [Theory]
        [InlineData(0u, -1, "Invalid response")] // data shorter than the size the reply announces
        [InlineData(4u, 0, "Invalid Address")]   // reply for another address than the request read
        public void NetworkStatus_BadReplyIsRejected(uint addressShift, int dataCut, string error)
        {
            var context = DCRiderDevice.Context();
            var request = m_handler.Convert(context, new GetNetworkStatusCommand()).Single();
            var area = DCRiderMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
            var data = DCRiderDevice.NetworkData("10.0.0.1");

            var reply = DCRiderDevice.Reply(BitConverter.ToInt32(request.Encode(), 2), area.StartAddress + addressShift, area.Size, data.Take(data.Length + dataCut).ToArray());

            // A short frame never slices as PBusX, so it is handed to Convert as the program's decoder reads it.
            var reject = Assert.IsType<ReportReject>(m_handler.Convert(context, request, new PBusXIncomingMessage(reply, 0, reply.Length)).Single());
            Assert.Equal(error, reject.Reason);
        }

        [Theory]
        [InlineData(2500, 2)]    // latency goes to the device in milliseconds, whole ones
        [InlineData(null, null)] // nothing set: one zeroed write of the spare area
        public void SetDanteInfo_WritesOnlyWhatTheCommandSets(int? latency, int? written)
        {
            var request = m_handler.Convert(DCRiderDevice.Context(), new SetDanteInfoCommand { Latency = latency }).Single();
            var latencyArea = DCRiderMemoryMap.Map.AES67.AES67Settings.Latency.Latency;
            var target = written is null ? DCRiderMemoryMap.HiddenSpareArea : latencyArea;
            var expected = written is null ? new byte[target.Size] : latencyArea.GetBytes(written.Value).ToArray();

            var bytes = request.Encode();
            Assert.Equal(new[] { (byte)'W' }.Concat(BitConverter.GetBytes(target.StartAddress)).Concat(BitConverter.GetBytes(target.Size)).Concat(expected), bytes.Skip(6));
        }

        // Meters: the slow-meter read goes out as one PBusX meter request (the whole map fits); its
        // reply, routed by the request's areas, gives the alarm rules: any machine bit is a generic fault, the fan and
        // high-temperature bits only their own flag; any input bit is "other"; any output bit is unrecoverable, the
        // low-load bit low load; a non-zero standby word is standby.
        [Fact]
        public void SlowMeters_ReplyGivesTheAlarmRules()
        {
            var context = DCRiderDevice.Context();
            var request = Assert.IsType<PBusXMeterRequest>(Assert.Single(m_handler.Convert(context, new ReadSlowMetersCommand())));
            var map = DCRiderMemoryMap.Map;
            var outputs = map.Outputs.GetFields().OfType<DCRiderArea.OutputsArea.Outputs_Area>().ToList();
            var words = new Dictionary<uint, byte[]>
            {
                [map.MachineAlarms.StartAddress] = BitConverter.GetBytes((uint)DCRiderMemoryMap.MachineAlarms.HighDeviceTemperatureAlarm),
                [map.Inputs.GetFields().OfType<DCRiderArea.InputsArea.Inputs_Area>().First().SlowMeters.SlowMetersInputAlarms.StartAddress] = new byte[] { 0x80 },
                [outputs[0].SlowMetersOutput.SlowMetersOutputAlarms.StartAddress] = BitConverter.GetBytes((uint)DCRiderMemoryMap.OutputAlarms.LowLoad),
                [outputs[1].SlowMetersOutput.SlowMetersOutputAlarms.StartAddress] = new byte[] { 0x80 },
                [map.Standby.Standby.StartAddress] = new byte[] { 1 },
            };
            var reply = DCRiderDevice.ReplyTo(request, words);

            var slow = Assert.IsType<ReadingsSlowOperation>(Assert.Single(m_handler.Slice(null, reply, 0, reply.Length)
                .SelectMany(e => m_handler.Convert(context, request, m_handler.Translate(null, e)))));

            Assert.Equal((true, false, true), (slow.AlarmStatus.GenericHwFault, slow.AlarmStatus.Fan, slow.AlarmStatus.HighOverTemperature));
            Assert.Equal(true, slow.IsStandbyActive);
            var (first, second) = (slow.ChannelAlarmStatuses[0], slow.ChannelAlarmStatuses[1]);
            Assert.Equal((true, (bool?)true, true), (first.Other, first.ProtectionUnrecoverable, first.LowLoadProt));
            Assert.Equal((false, (bool?)true, false), (second.Other, second.ProtectionUnrecoverable, second.LowLoadProt));
        }

        // Dante info: the read goes out as the two messages the map needs; their replies, joined in
        // request order, give the device name and the latency (device unit x1000); one reply that does not answer its
        // message rejects the whole read.
        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void DanteInfo_TwoMessageRead_JoinsTheReplies(bool secondReplyForAnotherMessage)
        {
            var context = DCRiderDevice.Context();
            var requests = m_handler.Convert(context, new GetDanteInfoCommand()).Cast<PBusXOutgoingMessage>().ToList();
            var info = DCRiderMemoryMap.Map.AES67.AES67Readings.GeneralInfo;
            var data = new Dictionary<uint, byte[]>
            {
                [info.DeviceName.StartAddress] = info.DeviceName.GetBytes("amp-1").ToArray(),
                [info.Latency.StartAddress] = info.Latency.GetBytes(2).ToArray(),
            };
            var entries = requests.Select((request, i) =>
            {
                var reply = DCRiderDevice.ReplyTo(secondReplyForAnotherMessage && i == 1 ? requests[0] : request, data);
                return new ConversionEntry(request, m_handler.Translate(null, m_handler.Slice(null, reply, 0, reply.Length).Single()));
            }).ToArray();

            var operation = Assert.Single(m_handler.Convert(context, entries));

            Assert.Equal(2, requests.Count);
            if (secondReplyForAnotherMessage)
                Assert.IsType<ReportReject>(operation);
            else
                Assert.Equal(("amp-1", (int?)2000), (Assert.IsType<GetDanteInfoOperation>(operation).Name, ((GetDanteInfoOperation)operation).Latency));
        }
    }

    [Collection("Network")]
    public class DCRiderNetworkTests
    {
        // The network status read goes through the communication manager on the HTTP link manager the
        // handler supports, as a PBusX datagram to the device's PBusX port (8082, fixed by the message) on 127.0.0.1;
        // the device's reply becomes the interface with its addressing mode and address.
        [Fact]
        public void NetworkStatus_ReachesTheDeviceAsAreaRead_AndItsReplyGivesTheInterface()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 8082));
            peer.Client.ReceiveTimeout = 5000;
            var links = new HttpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), 8082, int.MaxValue, IPAddress.Parse("255.0.0.0"), "02:00:00:00:00:0D");
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(DCRiderDevice.Handler);
            manager.AddLinkManager(links);
            manager.Start();
            try
            {
                Assert.True(DCRiderDevice.Handler.Supports(links));
                var link = links.GetLink(new IPEndPoint(IPAddress.Loopback, 8082));
                Assert.True(manager.TryAddRemoteEntity(link.UniqueId, "DCR|1", "1", "DCR", null, "1"));
                manager.GetRemoteEntity("DCR|1", out var entity);
                typeof(RemoteEntity).GetMethod("_SetCommunication", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(entity, new object[] { link, DCRiderDevice.Handler, "1", new DalroVio.Entities.Communication.CommunicationAddress(IPAddress.Loopback) });
                typeof(RemoteEntity).GetMethod("_SetConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entity, new object[] { true });
                var area = DCRiderMemoryMap.Map.AES67.AES67Readings.NetworkBasic;
                byte[] sent = null;
                var device = Task.Run(() =>
                {
                    IPEndPoint from = null;
                    do sent = peer.Receive(ref from); while (sent.Length < 15 || sent[6] != (byte)'R');   // a text discovery may come first
                    var reply = DCRiderDevice.Reply(BitConverter.ToInt32(sent, 2), area.StartAddress, area.Size, DCRiderDevice.NetworkData("192.168.1.20"));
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
    public class DCRiderPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the DCRider plug-in out of its assembly's folder
        // and activating it hands the DCRider handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheDCRiderPlugin_AndActivationRegistersItsHandler()
        {
            var assembly = typeof(DCRiderProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "DC Rider protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<DCRiderProtocolHandler>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

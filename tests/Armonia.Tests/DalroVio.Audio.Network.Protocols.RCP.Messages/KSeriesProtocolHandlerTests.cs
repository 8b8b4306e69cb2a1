using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Network.Protocols;
using DalroVio.Audio.Network.Protocols.RCP;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using DalroVio.Plugins;
using Xunit;
using KDSPCommands = DalroVio.Audio.Common.Commands.KDSP;
using KFRONTCommands = DalroVio.Audio.Common.Commands.KFRONT;

namespace Armonia.Tests.RcpProtocol
{
    // A K amplifier's RCP frames: STX, the escaped body (two address characters, the message id, the payload, an XOR
    // checksum over STX and the body), ETX. Replies carry two version characters first, 'X' marking the K series.
    internal static class KDevice
    {
        internal static readonly KSeriesProtocolHandler Handler = new KSeriesProtocolHandler();

        // An amplifier at RCP address "01".
        internal static RemoteEntity Entity()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "K|01", "K", "1" }, null);
            typeof(RemoteEntity).GetProperty(nameof(RemoteEntity.ProtocolId)).SetValue(entity, "01");
            return entity;
        }

        internal static byte[] Frame(byte[] body, bool goodChecksum = true)
        {
            var raw = new byte[] { 2 }.Concat(body).ToArray();
            var checksum = (byte)(Utilities.ComputeChecksum(raw, 0, raw.Length) ^ (goodChecksum ? 0 : 1));
            var escaped = Utilities.GetEscapedBuffer(body.Append(checksum).ToArray(), 0, body.Length + 1);
            return new byte[] { 2 }.Concat(escaped).Append((byte)3).ToArray();
        }

        internal static byte[] Reply(char messageId, params byte[] payload) =>
            Frame(Encoding.ASCII.GetBytes("01" + messageId + "X1").Concat(payload).ToArray());

        // The body of a sent frame, without STX, ETX, escapes and the checksum.
        internal static byte[] Body(OutgoingMessage request)
        {
            var frame = request.Encode();
            Assert.Equal((2, 3), (frame[0], frame[^1]));
            var body = Utilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
            return body[..^1];
        }

        internal static IncomingMessage[] Receive(byte[] reply) =>
            (Handler.Slice(null, reply, 0, reply.Length) ?? Array.Empty<HandleableEntry>()).Select(e => Handler.Translate(null, e)).ToArray();

        internal static List<Operation> Answer(OutgoingMessage request, byte[] reply) =>
            Receive(reply).SelectMany(m => Handler.Convert(Handler.CreateConversionContext(Entity()), request, m)).ToList();
    }

    public class KSeriesProtocolHandlerTests
    {
        // On a UDP link the amplifiers are asked for their information at the all-devices address "FF";
        // a K reply (firmware per board, model, serial) finds a DSP model, the KDSP board's version marking it so.
        [Fact]
        public void UdpDiscovery_AsksEveryAmplifier_AndTheReplyGivesModelAndSerial()
        {
            var links = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), 1, int.MaxValue, IPAddress.Parse("255.0.0.0"), "02:00:00:00:00:0A");
            var discovery = Assert.Single(KDevice.Handler.GetDiscoveryMessages(new ProtocolManager(), links));
            Assert.Equal("FFI", Encoding.ASCII.GetString(KDevice.Body(discovery)));

            var reply = KDevice.Reply('I', Encoding.ASCII.GetBytes("KFRONT: 3.20.0/KCNTRL: 1.4/KAESOP: NA/KDSP: 2.1/KSPARE: NA,K20 ,S/N 4321"));
            var found = Assert.IsType<UpdateInformation>(Assert.Single(KDevice.Answer(discovery, reply)));
            Assert.Equal(("K20 DSP", "4321"), (found.ModelId, found.Serial));
        }

        // A KDSP channel gain edit is forwarded to the KDSP board as the gain parameter in tenths
        // of a dB; the board's result byte is accepted when it is Ok, any other (a shutdown running too) is rejected with it.
        [Fact]
        public void KdspGainEdit_IsForwardedToTheKdspBoard_AndItsResultByteIsAcceptedOrRejected()
        {
            var request = Assert.Single(KDevice.Handler.Convert(KDevice.Handler.CreateConversionContext(KDevice.Entity()),
                new KDSPCommands.Channel.SetGain(DSPChannelIdentifier.Channel2, -3.5)));

            var expected = "01x03H" + ((byte)GenericChannelParameter.Gain).ToString("X2") + "01" + "FFDD";
            Assert.Equal(expected, Encoding.ASCII.GetString(KDevice.Body(request)));

            byte[] Result(RequestResult result) => KDevice.Reply('x', Encoding.ASCII.GetBytes("03H").Append((byte)result).ToArray());
            Assert.IsType<ReportAccept>(Assert.Single(KDevice.Answer(request, Result(RequestResult.Ok))));
            Assert.IsType<ReportReject>(Assert.Single(KDevice.Answer(request, Result(RequestResult.SHUTDOWN_RUNNING))));
            Assert.Equal("7", Assert.IsType<ReportReject>(Assert.Single(KDevice.Answer(request, Result((RequestResult)7)))).Reason);
        }

        // The front panel's base values are read from their memory address with a tagged RCP
        // read; the reply with the same tag and size becomes the attenuations and mutes (bit 7 of each byte).
        [Fact]
        public void BaseValuesRead_TaggedReplyBecomesAttenuationsAndMutes()
        {
            var request = Assert.Single(KDevice.Handler.Convert(KDevice.Handler.CreateConversionContext(KDevice.Entity()), new KFRONTCommands.GetBaseValues()));
            var body = KDevice.Body(request);
            Assert.Equal("01J", Encoding.ASCII.GetString(body, 0, 3));
            var tag = body[3..7];
            Assert.Equal(new byte[] { (byte)'R', 0x1B, 0, 0, 1, 2, 0 }, body[7..]);

            byte[] Read(ushort size, params byte[] data) => KDevice.Reply('J', tag.Append((byte)'R').Concat(BitConverter.GetBytes(0x0100001Bu))
                .Concat(BitConverter.GetBytes(size)).Concat(data).ToArray());

            var values = Assert.IsType<UpdateBaseValues>(Assert.Single(KDevice.Answer(request, Read(2, 0x85, 0x03))));
            Assert.Equal(new short[] { 5, 3 }, values.OutputAttenuation);
            Assert.Equal(new[] { true, false }, values.Mute);

            Assert.StartsWith("Read failed", Assert.IsType<ReportReject>(Assert.Single(KDevice.Answer(request, Read(1, 0x85)))).Reason);
        }

        // Reading all 4096 custom filter taps of a channel asks for its whole 16 KiB tap region.
        [Fact]
        public void CustomFilterTapsRead_CoversTheWholeTapRegion()
        {
            var requests = KDevice.Handler.Convert(KDevice.Handler.CreateConversionContext(KDevice.Entity()),
                new DalroVio.Audio.Common.Commands.CustomFilter.GetCustomFilterTaps(DSPChannelIdentifier.Analog, 4096));
            Assert.Equal(0x4000, requests.Sum(r => BitConverter.ToUInt16(KDevice.Body(r)[^2..])));
        }

        // A 74-character status reply carries the groups CRC in its last byte.
        [Fact]
        public void StatusReplyOf74Characters_GivesTheGroupsCrc()
        {
            var reply = KDevice.Reply('S', Encoding.ASCII.GetBytes(new string('0', 72) + "5A"));
            var status = new DalroVio.Audio.Network.Protocols.RCP.Messages.Incoming.KSeries.GetStatusResponse(reply, 0, reply.Length);
            Assert.True(status.IsValid);
            Assert.Equal(0x5A, status.GroupsCRC);
        }

        // A frame whose checksum is wrong, or one too short to hold a K frame, is not sliced; a nickname reply
        // shorter than its 20 characters is refused when decoded.
        [Fact]
        public void DamagedShortOrTruncatedReplies_AreRefused()
        {
            var nickname = Encoding.ASCII.GetBytes("00ab1Stage left          ");
            var damaged = KDevice.Frame(Encoding.ASCII.GetBytes("01xX1").Concat(nickname).ToArray(), goodChecksum: false);
            Assert.Empty(KDevice.Handler.Slice(null, damaged, 0, damaged.Length));
            Assert.Null(KDevice.Handler.Slice(null, new byte[] { 2, 48, 49, 73, 88, 49, 74, 3 }, 0, 8));

            var truncated = Assert.Single(KDevice.Receive(KDevice.Reply('x', nickname[..12])));
            Assert.False(((ResponseMessage)truncated).IsValid);
        }
    }

    [Collection("Network")]
    public class KSeriesNetworkTests
    {
        // Reading a K amplifier's name goes through the communication manager over UDP to the amplifier on
        // 127.0.0.1 as the KFRONT nickname subcommand; its reply answers the command with the name and whether it is shown.
        [Fact]
        public void NameRead_ReachesTheAmplifierOverUdp_AndItsReplyGivesTheName()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            peer.Client.ReceiveTimeout = 5000;
            int port = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
            var links = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), port, int.MaxValue, IPAddress.Parse("255.0.0.0"), "02:00:00:00:00:0A");
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(KDevice.Handler);
            manager.AddLinkManager(links);
            manager.Start();
            try
            {
                var link = links.GetLink(new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(manager.TryAddRemoteEntity(link.UniqueId, "K|01", "01", "K", null, "1"));
                manager.GetRemoteEntity("K|01", out var entity);
                typeof(RemoteEntity).GetMethod("_SetCommunication", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(entity, new object[] { link, KDevice.Handler, "01", new DalroVio.Entities.Communication.CommunicationAddress(IPAddress.Loopback) });
                typeof(RemoteEntity).GetMethod("_SetConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entity, new object[] { true });
                string sent = null;
                var amplifier = Task.Run(() =>
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        var frame = peer.Receive(ref from);
                        var body = Utilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
                        if (body[2] != (byte)'x') continue;   // discovery may come first
                        sent = Encoding.ASCII.GetString(body, 0, body.Length - 1);
                        var reply = KDevice.Reply('x', Encoding.ASCII.GetBytes("00ab1Stage left          "));
                        peer.Send(reply, reply.Length, from);
                        return;
                    }
                });

                Assert.True(entity.ExecuteSync(new DalroVio.Audio.Common.Commands.GetName(), 3000, out Operation operation));

                Assert.True(amplifier.Wait(1000));
                Assert.Equal("01x00ab", sent);
                var name = Assert.IsType<UpdateName>(operation);
                Assert.Equal(("Stage left", true), (name.Name, name.IsShown));
            }
            finally
            {
                manager.Stop();
            }
        }
    }

    [Collection("Caliburn IoC")]
    public class RcpPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the RCP plug-in out of its assembly's folder,
        // and activating it hands the K-series and QD-series handlers to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheRcpPlugin_AndActivationRegistersBothHandlers()
        {
            var assembly = typeof(RCPPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "Garsalin Remote Control Protocols");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.Equal(new[] { typeof(KSeriesProtocolHandler), typeof(QDSeriesProtocolHandler) },
                    host.ProtocolManager.Handlers.Values.Select(h => h.GetType()).OrderBy(t => t.Name));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.EasyProtocol;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using Xunit;

namespace Armonia.Tests.Easy
{
    // The text protocol's base handler, as a device family's handler derives it.
    internal sealed class EasyHandler : EasyProtocolHandler
    {
        public override string Name => "Easy";
        public override int Version => 97;
        public override bool Supports(LinkManager manager) => manager is UdpLinkManager;
    }

    // A link manager on 127.0.0.1 whose interface MAC is Pc; replies are sliced on its link.
    internal sealed class EasyLink : IDisposable
    {
        public const string Pc = "02:00:00:00:00:0A";
        public const string Device = "00:1a:2b:3c:4d:5e";
        public readonly EasyHandler Handler = new EasyHandler();
        public readonly UdpLinkManager Manager;
        public readonly UdpClient Peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        public readonly Link Link;

        public EasyLink()
        {
            int port = ((IPEndPoint)Peer.Client.LocalEndPoint).Port;
            Peer.Client.ReceiveTimeout = 5000;
            Manager = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), port, int.MaxValue, IPAddress.Parse("255.0.0.0"), Pc);
            Assert.True(Manager.Start());
            Link = Manager.GetLink(new IPEndPoint(IPAddress.Loopback, port));
        }

        public static byte[] Frame(string from, string to, params string[] lines) =>
            Encoding.ASCII.GetBytes(string.Join("\n", new[] { from, to }.Concat(lines)) + "\0");

        public static string Text(OutgoingMessage request) => Encoding.ASCII.GetString(request.Encode());

        public IncomingMessage[] Receive(byte[] data) =>
            Handler.Slice(Link, data, 0, data.Length).Select(e => Handler.Translate(Link, e)).ToArray();

        public List<Operation> Answer(ConversionContext context, OutgoingMessage request, byte[] reply) =>
            Receive(reply).SelectMany(m => Handler.Convert(context, request, m)).ToList();

        public ConversionContext Context() => Handler.CreateConversionContext(Entity());

        public static RemoteEntity Entity()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "EASY|1", "EASY", "1" }, null);
            entity.MacAddress = Device;
            return entity;
        }

        public void Dispose()
        {
            Manager.Stop();
            Peer.Dispose();
        }
    }

    [Collection("Network")]
    public class EasyProtocolHandlerTests
    {
        // A blink goes out through the communication manager as a BLINKREQ text frame from the
        // interface's MAC to the device's, carrying the message id as its TAG; the device on 127.0.0.1 echoes
        // the TAG in its BLINKRESP, which pairs the reply with the request and answers the command.
        [Fact]
        public void Blink_GoesToThePeerAsText_AndItsEchoedReplyAnswersTheCommand()
        {
            using var easy = new EasyLink();
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(easy.Handler);
            manager.AddLinkManager(easy.Manager);
            manager.Start();
            Assert.True(manager.TryAddRemoteEntity(easy.Link.UniqueId, "EASY|1", EasyLink.Device, "EASY", null, "1"));
            manager.GetRemoteEntity("EASY|1", out var entity);
            entity.MacAddress = EasyLink.Device;
            typeof(RemoteEntity).GetMethod("_SetCommunication", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(entity, new object[] { easy.Link, easy.Handler, EasyLink.Device, new DalroVio.Entities.Communication.CommunicationAddress(IPAddress.Loopback) });
            typeof(RemoteEntity).GetMethod("_SetConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entity, new object[] { true });
            string[] sent = null;
            var device = Task.Run(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    var lines = Encoding.ASCII.GetString(easy.Peer.Receive(ref from)).TrimEnd('\0').Split('\n');
                    if (lines[2] != "BLINKREQ") continue;   // the discovery broadcast may come first
                    sent = lines;
                    var reply = EasyLink.Frame(EasyLink.Device, lines[0], "BLINKRESP", lines[3], lines[4]);
                    easy.Peer.Send(reply, reply.Length, from);
                    return;
                }
            });
            var command = new Blink { TurnOff = true };

            Assert.True(entity.ExecuteSync(command, 3000, out Operation operation));

            Assert.True(device.Wait(1000));
            Assert.Equal(new[] { "02:00:00:00:00:0a", EasyLink.Device, "BLINKREQ", "0" }, sent.Take(4));
            Assert.Matches("^TAG=-?[0-9]+$", sent[4]);
            Assert.IsType<ReportAccept>(operation);
            Assert.Same(command, operation.Command);
            manager.Stop();
        }

        // A static address change is sent as address, mask, gateway and interface lines; the
        // device's confirmation updates that interface. DHCP sends empty lines, and a confirmation with no
        // address is read as DHCP, for the sender's MAC when no request names the interface.
        [Fact]
        public void ChangeIp_SendsTheAddressLines_AndTheConfirmationUpdatesTheInterface()
        {
            using var easy = new EasyLink();
            var context = easy.Context();
            var request = Assert.Single(easy.Handler.Convert(context, new SetNetworkInfo(NetworkRouting.Static,
                IPAddress.Parse("10.0.0.5"), IPAddress.Parse("255.255.255.0"), IPAddress.Parse("10.0.0.1"), "eth1")));
            var tag = ((RequestMessage)request).ReferenceId;

            Assert.Equal($"00:00:00:00:00:00\n{EasyLink.Device}\nCHANGEIPREQ\n10.0.0.5\n255.255.255.0\n10.0.0.1\neth1\nTAG={tag}\0", EasyLink.Text(request));
            var update = Assert.IsType<UpdateNetworkInfo>(Assert.Single(easy.Answer(context, request,
                EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "CHANGEIPRESP", "10.0.0.5", "255.255.255.0", "10.0.0.1", "TAG=" + tag))));
            Assert.Equal(("eth1", NetworkRouting.Static, "10.0.0.5", "255.255.255.0", "10.0.0.1"),
                (update.InterfaceId, update.AddressingConfiguration, update.IPAddress.ToString(), update.SubnetMask.ToString(), update.Gateway.ToString()));

            var dhcp = Assert.Single(easy.Handler.Convert(context, new SetNetworkInfo(NetworkRouting.Dhcp, IPAddress.Parse("10.0.0.5"))));
            Assert.Equal($"00:00:00:00:00:00\n{EasyLink.Device}\nCHANGEIPREQ\n\n\n\nTAG={((RequestMessage)dhcp).ReferenceId}\0", EasyLink.Text(dhcp));
            update = Assert.IsType<UpdateNetworkInfo>(Assert.Single(easy.Answer(context, null, EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "CHANGEIPRESP", "", "", ""))));
            Assert.Equal((EasyLink.Device, NetworkRouting.Dhcp), (update.InterfaceId, update.AddressingConfiguration));
        }

        // The network read asks GETIPREQ; each interface of the reply (six lines each) becomes an
        // update, an interface without id named by its MAC and one without a mode given the default mode.
        [Fact]
        public void GetIp_ReplyGivesOneUpdatePerInterface()
        {
            using var easy = new EasyLink();
            var context = easy.Context();
            var request = Assert.Single(easy.Handler.Convert(context, new GetNetworkInfo()));
            Assert.Equal($"00:00:00:00:00:00\n{EasyLink.Device}\nGETIPREQ\nTAG={((RequestMessage)request).ReferenceId}\0", EasyLink.Text(request));

            var updates = easy.Answer(context, request, EasyLink.Frame(EasyLink.Device, "00:00:00:00:00:00", "GETIPRESP",
                "", "00:1a:2b:3c:4d:5e", "DHCP", "192.168.1.20", "255.255.255.0", "192.168.1.1",
                "dante", "00:1a:2b:3c:4d:5f", "", "169.254.3.4", "255.255.0.0", "")).Cast<UpdateNetworkInfo>().ToList();

            Assert.Equal(new[] { "00:1a:2b:3c:4d:5e", "dante" }, updates.Select(u => u.InterfaceId));
            Assert.Equal(new[] { NetworkRouting.Dhcp, NetworkRouting.Undefined }, updates.Select(u => u.AddressingConfiguration));
            Assert.Equal(new[] { "192.168.1.20", "169.254.3.4" }, updates.Select(u => u.IPAddress.ToString()));
            Assert.Equal(IPAddress.None, updates[1].Gateway);
        }

        // The slicer keeps only complete frames for this interface or broadcast, of this handler's protocol id,
        // and never the discovery requests of other programs; a reply whose values do not decode is refused.
        [Fact]
        public void Slicer_DropsForeignOrShortFrames_AndAMalformedReplyIsRejected()
        {
            using var easy = new EasyLink();
            var context = easy.Context();
            Assert.Empty(easy.Receive(EasyLink.Frame(EasyLink.Device, "02:00:00:00:00:0b", "BLINKRESP", "1")));
            Assert.Empty(easy.Receive(EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "BLINKRESP", "1", "PROTOCOL_ID=98")));
            Assert.Empty(easy.Receive(EasyLink.Frame(EasyLink.Device, "00:00:00:00:00:00", "DISCOVERYREQ", "0")));
            Assert.Empty(easy.Receive(EasyLink.Frame(EasyLink.Device, EasyLink.Pc)));
            Assert.Empty(easy.Receive(Encoding.ASCII.GetBytes($"{EasyLink.Device}\n{EasyLink.Pc}\nBLINKRESP\n1")));
            var both = EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "BLINKRESP", "1", "PROTOCOL_ID=97")
                .Concat(EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "CHANGEIPRESP", "10.0.0.5", "255.0.0.0")).ToArray();

            var messages = easy.Receive(both);

            Assert.Equal(new[] { true, false }, messages.Select(m => m.IsValid));
            Assert.Equal("Received message is not valid", Assert.IsType<ReportReject>(Assert.Single(
                easy.Answer(context, null, EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "BLINKRESP", "2")))).Reason);
        }

        // A receive window that starts part-way into the buffer, after a frame already handled, has all its
        // frames read.
        [Fact]
        public void Slicer_ReadsEveryFrameOfAWindowStartingPartWayIntoTheBuffer()
        {
            using var easy = new EasyLink();
            var frame = EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "BLINKRESP", "1");
            var buffer = frame.Concat(frame).Concat(frame).ToArray();

            var entries = easy.Handler.Slice(easy.Link, buffer, frame.Length, 2 * frame.Length);

            Assert.Equal(new[] { frame.Length, 2 * frame.Length }, entries.Select(e => e.Offset));
        }

        // A device's identify request asks the program to show it ("0" asks nothing); its discovery answer
        // gives its MAC, and one with an unreadable MAC is refused.
        [Fact]
        public void IdentifyRequestAndDiscoveryAnswer_BecomeCallAndMacOperations()
        {
            using var easy = new EasyLink();
            var context = easy.Context();

            Assert.IsType<CallOperation>(Assert.Single(easy.Answer(context, null, EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "IDENTIFYREQ", "1"))));
            Assert.Empty(easy.Answer(context, null, EasyLink.Frame(EasyLink.Device, EasyLink.Pc, "IDENTIFYREQ", "0")));
            var mac = Assert.IsType<MacAddressOperation>(Assert.Single(easy.Answer(context, null,
                EasyLink.Frame(EasyLink.Device, "00:00:00:00:00:00", "DISCOVERYRESP", "", "1", "AMP"))));
            Assert.Equal("001A2B3C4D5E", mac.PhysicalAddress.ToString());
            Assert.Equal("Invalid MAC address", Assert.IsType<ReportReject>(Assert.Single(
                easy.Answer(context, null, EasyLink.Frame("amp-1", EasyLink.Pc, "DISCOVERYRESP")))).Reason);
        }
    }
}

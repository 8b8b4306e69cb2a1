using System.IO;
using System.Net;
using System.Reflection;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Flexa;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming;
using DalroVio.Diagnostics.Logging;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Zmq;
using DalroVio.Network.Messages;
using DalroVio.Plugins;
using Flexa.Protocol;
using NetMQ;
using NetMQ.Sockets;
using ProtoBuf;
using Xunit;
using Action = Flexa.Protocol.Action;
using KeyValuePair = Flexa.Protocol.KeyValuePair;
using Operation = DalroVio.Entities.Operation;

namespace Armonia.Tests.Flexa
{
    internal static class FlexaDevice
    {
        internal const string GainKey = "flexa.inputsource.analogsignalsource.gain.gain";
        internal const string GainPath = "/Device/Audio/Presets/Live/SourceSelection/AnalogInput/Gain/Value";
        internal static readonly FlexaProtocolHandlerV1 Handler = new FlexaProtocolHandlerV1();

        internal static ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "FLEXA|1", "FLEXA", "1" }, null);
            return Handler.CreateConversionContext(entity);
        }

        internal static byte[] Bytes(Envelope envelope)
        {
            var stream = new MemoryStream();
            Serializer.Serialize(stream, envelope);
            return stream.ToArray();
        }

        internal static Envelope Decode(byte[] data) => Serializer.Deserialize<Envelope>(new MemoryStream(data));

        // The device answers with the request's client id and tag.
        internal static byte[] Reply(Envelope request, Payload payload, string clientId = null) =>
            Bytes(new Envelope { version = "1", clientId = clientId ?? request.clientId, tag = request.tag, payload = payload });

        internal static Payload Special(SpecialAction action) => new Payload { type = Payload.Type.Specialaction, specialAction = action };

        internal static IncomingMessage Translate(byte[] reply) =>
            Handler.Translate(null, Assert.Single(Handler.Slice(null, reply, 0, reply.Length)));

        internal static List<Operation> Answer(ConversionContext context, OutgoingMessage request, byte[] reply) =>
            Handler.Convert(context, request, Translate(reply)).ToList();
    }

    public class FlexaProtocolHandlerTests
    {
        private static Payload Written(Result result, float value) => new Payload
        {
            type = Payload.Type.Action,
            action = new Action { type = Action.Type.Write, values = { new KeyValuePair { id = FlexaDevice.GainPath, data = new Value { type = Value.Type.Float, floatValue = value }, result = result } } }
        };

        // A gain edit goes out as one write of the gain's device path; the device's confirmation is
        // accepted and reports the value, its refusal is rejected and reports the value the device kept.
        [Fact]
        public void GainEdit_IsWrittenByItsDevicePath_AndTheReplyConfirmsOrRollsItBack()
        {
            var context = FlexaDevice.Context();
            var request = Assert.Single(FlexaDevice.Handler.Convert(context, new SetGain(-6.0, FlexaDevice.GainKey)));
            var sent = FlexaDevice.Decode(request.Encode());

            Assert.Equal(FlexaProtocolHandlerBase.ClientId, sent.clientId);
            Assert.Equal(((RequestMessage)request).ReferenceId, sent.tag.ToString());
            Assert.Equal(Payload.Type.Setaction, sent.payload.type);
            var value = Assert.Single(sent.payload.action.values);
            Assert.Equal((Action.Type.Write, FlexaDevice.GainPath, Value.Type.Float, -6f), (sent.payload.action.type, value.id, value.data.type, value.data.floatValue));

            var confirmed = FlexaDevice.Answer(context, request, FlexaDevice.Reply(sent, Written(Result.Success, -6f)));
            Assert.IsType<ReportAccept>(confirmed[0]);
            var read = Assert.IsType<GetValueOperation>(confirmed[1]);
            Assert.True(read.ActionResult);
            Assert.Equal(-6f, (float)read.Values[FlexaDevice.GainKey]);

            var rolledBack = FlexaDevice.Answer(context, request, FlexaDevice.Reply(sent, Written(Result.Failed, 0f)));
            Assert.Contains(FlexaDevice.GainPath, Assert.IsType<ReportReject>(rolledBack[0]).Reason);
            read = Assert.IsType<GetValueOperation>(rolledBack[1]);
            Assert.False(read.ActionResult);
            Assert.Equal(0f, (float)read.Values[FlexaDevice.GainKey]);
        }

        // A write another client made arrives as an external update and is mirrored as a read of the value.
        [Fact]
        public void WriteByAnotherClient_IsMirroredAsARead()
        {
            var reply = FlexaDevice.Reply(new Envelope { tag = 3 }, Written(Result.Success, 2f), "other-client");

            var update = Assert.IsType<ExternalUpdate>(FlexaDevice.Translate(reply));
            var operations = FlexaDevice.Handler.Convert(FlexaDevice.Context(), null, update).ToList();

            var read = Assert.IsType<GetValueOperation>(operations[1]);
            Assert.True(read.ActionRead);
            Assert.Equal(2f, (float)read.Values[FlexaDevice.GainKey]);
        }

        // Input too short for a frame is not sliced, an envelope without payload is dropped, and a reply whose payload
        // kind no operation handler takes is refused when converted.
        [Fact]
        public void ShortOrPayloadlessInput_IsDropped_AndAnUnhandledPayloadKindIsRefused()
        {
            Assert.Null(FlexaDevice.Handler.Slice(null, new byte[] { 0x08, 0x01, 0x10 }, 0, 3));
            var payloadless = FlexaDevice.Bytes(new Envelope { version = "1", clientId = "c" });
            Assert.Empty(FlexaDevice.Handler.Slice(null, payloadless, 0, payloadless.Length));

            var context = FlexaDevice.Context();
            var request = FlexaDevice.Handler.Convert(context, new GetDiscoveryCommand()).Single();
            var reply = FlexaDevice.Reply(FlexaDevice.Decode(request.Encode()), new Payload { type = Payload.Type.Metering });
            Assert.Throws<InvalidDataException>(() => FlexaDevice.Answer(context, request, reply));
        }

        // A frame that sits at an offset in a larger receive buffer is decoded from that offset.
        [Fact]
        public void Slice_DecodesTheFrameAtItsOffset()
        {
            var frame = FlexaDevice.Bytes(new Envelope { version = "1", clientId = "c", payload = new Payload { type = Payload.Type.Metering } });
            var buffer = new byte[] { 0xFF, 0xFF, 0xFF }.Concat(frame).ToArray();
            var entry = Assert.IsType<FlexaHandleableEntry>(Assert.Single(FlexaDevice.Handler.Slice(null, buffer, 3, frame.Length)));
            Assert.Equal("c", entry.Envelope.clientId);
        }

        // The login carries the credentials; a successful reply authenticates and gives the private
        // ports, a failed one does not authenticate; the logout's reply ends the session.
        [Fact]
        public void Login_AuthenticatesOnlyOnSuccessWithItsPorts_AndLogoutEndsTheSession()
        {
            var context = FlexaDevice.Context();
            var login = Assert.Single(FlexaDevice.Handler.Convert(context, new LoginCommand("admin", "secret", " ")));
            var sent = FlexaDevice.Decode(login.Encode());
            Assert.Equal(SpecialAction.Type.Login, sent.payload.specialAction.type);
            Assert.Equal(("admin", "secret"), (sent.payload.specialAction.login.username, sent.payload.specialAction.login.password));
            Assert.False(sent.payload.specialAction.login.ShouldSerializediscovery());

            byte[] LoginReply(Result result) => FlexaDevice.Reply(sent, FlexaDevice.Special(new SpecialAction
            {
                type = SpecialAction.Type.Login,
                loginResponse = new SpecialAction.LoginResponse { result = result, commandsPort = 5555, eventsPort = 5556 }
            }));
            var accepted = Assert.IsType<AuthenticationResponse>(FlexaDevice.Translate(LoginReply(Result.Success)));
            Assert.Equal((5555, 5556), (accepted.CommandPort, accepted.PrivateEventPort));
            Assert.True(Assert.IsType<AuthenticationOperation>(Assert.Single(FlexaDevice.Handler.Convert(context, login, accepted))).Authenticated);
            Assert.False(Assert.IsType<AuthenticationOperation>(Assert.Single(FlexaDevice.Answer(context, login, LoginReply(Result.Failed)))).Authenticated);

            var logout = (RequestMessage)Assert.Single(FlexaDevice.Handler.Convert(context, new LogoutCommand()));
            var bye = FlexaDevice.Decode(logout.Encode());
            Assert.Equal((SpecialAction.Type.Logout, 3, TimeSpan.FromSeconds(7)), (bye.payload.specialAction.type, logout.Priority, logout.Timeout));
            var reply = FlexaDevice.Reply(bye, FlexaDevice.Special(new SpecialAction { type = SpecialAction.Type.Logout, logoutResponse = new SpecialAction.LogoutResponse() }));
            Assert.IsType<LogoutResponse>(FlexaDevice.Translate(reply));
            Assert.IsType<LogoutOperation>(Assert.Single(FlexaDevice.Answer(context, logout, reply)));
        }
    }

    [Collection("Network")]   // one network test at a time
    public class FlexaDiscoveryTests
    {
        // The discovery request and the keepalive go over the device's command socket to a peer on
        // 127.0.0.1, whose answers (the discovery special action, a heartbeat reading) are accepted; the device's
        // discovery frame gives its unique id.
        [Fact]
        public void DiscoveryAndKeepalive_ReachThePeer_AndItsAnswersAreAccepted()
        {
            using var device = new ResponseSocket();
            int commandPort = device.BindRandomPort("tcp://127.0.0.1");
            using var events = new PublisherSocket();
            int eventPort = events.BindRandomPort("tcp://127.0.0.1");
            var peer = Task.Run(() =>
            {
                var discovery = FlexaDevice.Decode(device.ReceiveFrameBytes());
                Assert.Equal(SpecialAction.Type.GetDiscovery, discovery.payload.specialAction.type);
                device.SendFrame(FlexaDevice.Reply(discovery, FlexaDevice.Special(new SpecialAction { type = SpecialAction.Type.GetDiscovery })));
                var keepalive = FlexaDevice.Decode(device.ReceiveFrameBytes());
                Assert.Equal(Readings.Type.Heartbeat, keepalive.payload.readings.type);
                device.SendFrame(FlexaDevice.Reply(keepalive, new Payload { type = Payload.Type.Readings, readings = new Readings { type = Readings.Type.Heartbeat } }));
            });

            var manager = new ZmqLinkManager(IPAddress.Loopback);
            var replies = new System.Collections.Concurrent.BlockingCollection<byte[]>();
            manager.DataReceived += (s, e) => replies.Add(e.Data.Skip(e.Offset).Take(e.Count).ToArray());
            Assert.True(manager.Start());
            try
            {
                var link = manager.GetLink(IPAddress.Loopback, commandPort, eventPort, 0);
                var context = FlexaDevice.Context();
                foreach (var command in new DalroVio.Entities.Command[] { new GetDiscoveryCommand(), new HeartbeatCommand() })
                {
                    var request = (RequestMessage)Assert.Single(FlexaDevice.Handler.Convert(context, command));
                    var data = request.Encode();
                    Assert.True(manager.Send(link, data, 0, data.Length, TimeSpan.FromSeconds(2), request));
                    Assert.True(replies.TryTake(out var reply, 5000));
                    var incoming = FlexaDevice.Translate(reply);
                    Assert.Equal(request.ReferenceId, ((ResponseMessage)incoming).ReferenceId);
                    Assert.IsType<ReportAccept>(Assert.Single(FlexaDevice.Handler.Convert(context, request, incoming)));
                }
                Assert.True(peer.Wait(1000));
            }
            finally
            {
                manager.Stop();
            }

            var frame = System.Text.Encoding.ASCII.GetBytes("@?DLPX|123!");
            var found = Assert.IsType<DalroVio.Audio.Protocols.Flexa.Messages.Incoming.GetDiscoveryInfoResponse>(FlexaDevice.Translate(frame));
            Assert.Equal("DLPX|123", found.UniqueId);
        }
    }

    [Collection("Caliburn IoC")]   // activating a plug-in adds it to the plug-in manager's process-wide list
    public class FlexaProtocolPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the Flexa protocol plug-in out of its assembly
        // and activating it hands the V1 handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheFlexaPlugin_AndActivationRegistersTheHandler()
        {
            var assembly = typeof(FlexaProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "Flexa Protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<FlexaProtocolHandlerV1>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

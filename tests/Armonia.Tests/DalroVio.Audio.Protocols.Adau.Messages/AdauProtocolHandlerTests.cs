using System.Net;
using System.Net.Sockets;
using System.Reflection;
using DalroVio.Adau;
using DalroVio.Audio;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.Adau;
using DalroVio.Audio.Protocols.Adau.Messages;
using DalroVio.Diagnostics.Logging;
using DalroVio.Entities.Components;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Messages;
using DalroVio.Plugins;
using Xunit;
using Operation = DalroVio.Entities.Operation;

namespace Armonia.Tests.AdauProtocol
{
    // An Adau module's frames: STX, two address characters, 'J', (replies: the model "D0"), a 4-byte tag, the
    // collections ('R'/'W' + address + size [+ data]), an XOR checksum raised by 10 when 0, 2 or 3, ETX; 2, 3, 27,
    // 123 and 125 inside go out as 27, byte + 64.
    internal static class AdauDevice
    {
        internal static readonly AdauProtocolHandler Handler = new AdauProtocolHandler();

        // An amplifier at address "01".
        internal static RemoteEntity Entity()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "ADAU|01", "M20D", "1" }, null);
            typeof(RemoteEntity).GetProperty(nameof(RemoteEntity.ProtocolId)).SetValue(entity, "01");
            return entity;
        }

        internal static ConversionContext Context() => Handler.CreateConversionContext(Entity());

        internal static byte[] Unescape(byte[] frame)
        {
            var result = new List<byte>();
            for (var i = 0; i < frame.Length; i++)
                result.Add(frame[i] == 27 ? (byte)(frame[++i] - 64) : frame[i]);
            return result.ToArray();
        }

        // The unescaped frame between STX and the checksum.
        internal static byte[] Body(OutgoingMessage request)
        {
            var frame = Unescape(request.Encode());
            Assert.Equal((2, 3), (frame[0], frame[^1]));
            return frame[1..^2];
        }

        internal static byte[] Collection(char id, uint address, ushort size, params byte[] data) =>
            new[] { (byte)id }.Concat(BitConverter.GetBytes(address)).Concat(BitConverter.GetBytes(size)).Concat(data).ToArray();

        internal static byte[] Reply(OutgoingMessage request, params byte[][] collections) =>
            Frame(((BaseOutgoingMessage)request).Tag, collections.SelectMany(c => c).ToArray());

        internal static byte[] Frame(int tag, byte[] payload, bool goodChecksum = true, string model = "D0")
        {
            var raw = new byte[] { 2, 48, 49, 74, (byte)model[0], (byte)model[1] }.Concat(BitConverter.GetBytes(tag)).Concat(payload).ToArray();
            var checksum = raw.Aggregate((byte)0, (x, b) => (byte)(x ^ b));
            checksum = (byte)((checksum is 0 or 2 or 3 ? checksum + 10 : checksum) ^ (goodChecksum ? 0 : 1));
            var body = raw.Skip(1).Append(checksum).SelectMany(b => b is 2 or 3 or 27 or 123 or 125 ? new[] { (byte)27, (byte)(b + 64) } : new[] { b });
            return new byte[] { 2 }.Concat(body).Append((byte)3).ToArray();
        }

        internal static IncomingMessage[] Receive(byte[] reply) =>
            (Handler.Slice(null, reply, 0, reply.Length) ?? Array.Empty<HandleableEntry>()).Select(e => Handler.Translate(null, e)).ToArray();

        internal static List<Operation> Answer(ConversionContext context, OutgoingMessage request, byte[] reply) =>
            Receive(reply).SelectMany(m => Handler.Convert(context, request, m)).ToList();
    }

    public class AdauProtocolHandlerTests
    {
        private const uint Module1Mute = 0x05100700;

        // A module's mute edit (DalroVio.Audio.Models.Adau sends SetMuteCommand) becomes a write of the module's mute switch,
        // which the device's echo accepts; the entity's mute poll (GetMuteCommand) reads the switch back and the
        // reply sets the module's mute.
        [Fact]
        public void MuteEdit_WritesTheModulesSwitch_AndThePollReplySetsTheMute()
        {
            var context = AdauDevice.Context();
            var set = Assert.Single(AdauDevice.Handler.Convert(context, new SetMuteCommand(1, true)));
            var tag = BitConverter.GetBytes(((BaseOutgoingMessage)set).Tag);
            Assert.Equal(new byte[] { 48, 49, 74 }.Concat(tag).Concat(AdauDevice.Collection('W', Module1Mute, 1, 1)), AdauDevice.Body(set));
            Assert.IsType<ReportAccept>(Assert.Single(AdauDevice.Answer(context, set, AdauDevice.Reply(set, AdauDevice.Collection('W', Module1Mute, 1)))));

            var poll = Assert.Single(AdauDevice.Handler.Convert(context, new GetMuteCommand(1)));
            var muted = Assert.IsType<UpdateMuteSwOperation>(Assert.Single(AdauDevice.Answer(context, poll, AdauDevice.Reply(poll, AdauDevice.Collection('R', Module1Mute, 1, 1)))));
            Assert.Equal((1u, true), (muted.ModuleId, muted.IsMuteOn));
        }

        // A damping edit (DalroVio.Audio.Models.Adau's DampingController) is written into the module's UI area at its offset in the layout
        // the entity decodes it from (DampingControlParameters: version, enable, factor as float).
        [Fact]
        public void DampingEdit_IsWrittenInTheUiAreaLayout()
        {
            var request = Assert.Single(AdauDevice.Handler.Convert(AdauDevice.Context(), new SetDampingUiParameters(1, ChannelIdentifier.A, 2.0, true, 40)));
            Assert.Equal(AdauDevice.Collection('W', 0x05110028, 6, 1, 1, 0, 0, 0, 0x40), AdauDevice.Body(request)[7..]);
        }

        // A device name shorter than the name field is written zero-filled to the field's 15 bytes.
        [Fact]
        public void NameEdit_ShortNameIsWrittenZeroFilled()
        {
            var request = Assert.Single(AdauDevice.Handler.Convert(AdauDevice.Context(), new SetDeviceNameCommand("Stage")));
            Assert.Equal(System.Text.Encoding.ASCII.GetBytes("Stage").Concat(new byte[10]), AdauDevice.Body(request)[^15..]);
        }

        // Alarm poll: the current preset's definition table read from the module gives the context
        // each block's readback key; an alarm poll (DalroVio.Audio.Models.Adau's OttoCanali GetTfAlarmDspParameters) writes the key to the
        // GPIO register and reads it back, and the reply gives the channel's readback. Without a table nothing goes out.
        [Fact]
        public void AlarmPoll_TakesItsKeyFromThePresetsDefinitionTable_AndTheReplyGivesTheChannelsReadback()
        {
            var context = AdauDevice.Context();
            var poll = new GetTfAlarmDspParameters(1, ChannelIdentifier.B, null);
            Assert.Empty(AdauDevice.Handler.Convert(context, poll));

            var table = Enumerable.Repeat((byte)0xFF, 512).ToArray();   // version 1, one entry, the rest erased
            table[0] = 1;
            new byte[] { (byte)DSPProcessingBlocks.M31_Readback, (byte)ChannelIdentifier.B, 0x10, 0, 0x34, 0x12 }.CopyTo(table, 1);
            var read = Assert.Single(AdauDevice.Handler.Convert(context, new GetCurrentPresetDTCommand(1, 0)));
            var dt = Assert.IsType<UpdateCurrentPresetAvailabilityTableOperation>(Assert.Single(AdauDevice.Answer(context, read,
                AdauDevice.Reply(read, AdauDevice.Collection('R', 0x0510365E, 512, table)))));
            Assert.Equal(table, dt.RawDefinitionTableData);

            var request = Assert.Single(AdauDevice.Handler.Convert(context, poll));
            Assert.Equal(AdauDevice.Collection('W', 0x05151082, 2, 0x12, 0x34).Concat(AdauDevice.Collection('R', 0x05151082, 3)), AdauDevice.Body(request)[7..]);
            var status = Assert.IsType<UpdateGpioStatusOperation>(Assert.Single(AdauDevice.Answer(context, request,
                AdauDevice.Reply(request, AdauDevice.Collection('W', 0x05151082, 2), AdauDevice.Collection('R', 0x05151082, 3, 0, 0, 1)))));
            Assert.Equal((1u, ChannelIdentifier.B), (status.ModuleId, status.ChannelId));
            Assert.Equal(new byte[] { 0, 0, 1 }, status.DataCaptured);
        }

        // Locking: locking a preset slot (DalroVio.Audio.Models.Adau's GetPresetLockCommand) writes version 1, the password's
        // code (the code the entity's CheckLockingPassword compares) and the slot bits to the shared user area; the
        // slot-locking read's reply gives code and bits back, an unlocked reply none; a preset's locking read gives the
        // locking flags.
        [Fact]
        public void SlotLocking_WritesThePasswordCode_AndTheRepliesGiveCodeBitsAndFlags()
        {
            var context = AdauDevice.Context();
            var code = BitConverter.GetBytes(CRC16.Compute(0, "secret".ToByteArray()));
            var set = Assert.Single(AdauDevice.Handler.Convert(context, new SetSlotLockingCommand("secret", 0x0012)));
            Assert.Equal(AdauDevice.Collection('W', 0x0505200F, 5, 1, code[0], code[1], 0x12, 0), AdauDevice.Body(set)[7..]);

            var read = Assert.Single(AdauDevice.Handler.Convert(context, new GetSlotLockingCommand()));
            var locked = Assert.IsType<GetSlotLockingOperation>(Assert.Single(AdauDevice.Answer(context, read,
                AdauDevice.Reply(read, AdauDevice.Collection('R', 0x0505200F, 5, 1, code[0], code[1], 0x12, 0)))));
            Assert.Equal((BitConverter.ToUInt16(code), (ushort)0x12), (locked.PasswordCode, locked.LockingData));
            var open = (GetSlotLockingOperation)Assert.Single(AdauDevice.Answer(context, read,
                AdauDevice.Reply(read, AdauDevice.Collection('R', 0x0505200F, 5, 0, code[0], code[1], 0x12, 0))));
            Assert.Equal((0, 0), (open.PasswordCode, open.LockingData));

            var flags = Assert.Single(AdauDevice.Handler.Convert(context, new GetLockingParametersCommand(1, 2)));
            var preset2 = Assert.IsType<UpdateLockingParametersOperation>(Assert.Single(AdauDevice.Answer(context, flags,
                AdauDevice.Reply(flags, AdauDevice.Collection('R', 0x051070A0, 5, 0x34, 0x12, 1, 0x88, 0x60)))));
            Assert.Equal((1u, (ushort)0x1234, LockingType.Locked), (preset2.ModuleId, preset2.Locking.Code, preset2.Locking.Settings[0]));
        }

        // Firmware goes out in 100-byte chunks at offsets 0, 100, 200..., the last one shorter; an aux preset entry in
        // 100-byte writes at consecutive addresses of the aux preset.
        [Fact]
        public void FirmwareAndAuxPreset_AreSplitIn100ByteWrites()
        {
            var context = AdauDevice.Context();
            var image = Enumerable.Range(0, 250).Select(i => (byte)(i % 7 + 40)).ToArray();
            var firmware = AdauDevice.Handler.Convert(context, new SetFirmwareCommand(0, image)).Select(AdauDevice.Body).ToList();
            Assert.Equal(new[] { (0x05020000u, 100), (0x05020064u, 100), (0x050200C8u, 50) }, firmware.Select(b => (BitConverter.ToUInt32(b, 8), (int)BitConverter.ToUInt16(b, 12))));
            Assert.Equal(image[200..], firmware[2][14..]);

            var aux = AdauDevice.Handler.Convert(context, new SetPresetAuxCommand(2, image)).Select(AdauDevice.Body).ToList();
            Assert.Equal(new[] { 0x0520D000u, 0x0520D064u, 0x0520D0C8u }, aux.Select(b => BitConverter.ToUInt32(b, 8)));
        }

        // A reply whose collections do not fit the request is refused; a frame with a bad checksum, one not from a
        // "D0" module and one shorter than 12 bytes are not taken off the link.
        [Fact]
        public void MismatchedOrMalformedReplies_AreRefused()
        {
            var context = AdauDevice.Context();
            var poll = Assert.Single(AdauDevice.Handler.Convert(context, new GetMuteCommand(1)));
            var reject = Assert.IsType<ReportReject>(Assert.Single(AdauDevice.Answer(context, poll, AdauDevice.Reply(poll, AdauDevice.Collection('R', Module1Mute + 1, 1, 1)))));
            Assert.Equal("Mismatching collections", reject.Reason);
            var twice = AdauDevice.Reply(poll, AdauDevice.Collection('R', Module1Mute, 1, 1), AdauDevice.Collection('R', Module1Mute, 1, 1));
            Assert.Equal("Mismatching collections count", ((ReportReject)Assert.Single(AdauDevice.Answer(context, poll, twice))).Reason);

            var tag = ((BaseOutgoingMessage)poll).Tag;
            Assert.Empty(AdauDevice.Receive(AdauDevice.Frame(tag, AdauDevice.Collection('R', Module1Mute, 1, 1), goodChecksum: false)));
            Assert.Empty(AdauDevice.Receive(AdauDevice.Frame(tag, AdauDevice.Collection('R', Module1Mute, 1, 1), model: "D1")));
            Assert.Null(AdauDevice.Handler.Slice(null, new byte[] { 2, 48, 49, 74, 68, 48, 0, 0, 0, 0, 3 }, 0, 11));
        }
    }

    [Collection("Network")]
    public class AdauNetworkTests
    {
        // The entity's mute poll goes through the communication manager over UDP to the module on
        // 127.0.0.1; the module's reply answers the command with its mute.
        [Fact]
        public void MutePoll_ReachesTheModuleOverUdp_AndItsReplyGivesTheMute()
        {
            using var peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            peer.Client.ReceiveTimeout = 5000;
            int port = ((IPEndPoint)peer.Client.LocalEndPoint).Port;
            var links = new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), port, int.MaxValue, IPAddress.Parse("255.0.0.0"), "02:00:00:00:00:0B");
            var manager = new CommunicationManager("TEST", 11, 4096);
            manager.ProtocolManager.Add(AdauDevice.Handler);
            manager.AddLinkManager(links);
            manager.Start();
            try
            {
                var link = links.GetLink(new IPEndPoint(IPAddress.Loopback, port));
                Assert.True(manager.TryAddRemoteEntity(link.UniqueId, "ADAU|01", "01", "M20D", null, "1"));
                manager.GetRemoteEntity("ADAU|01", out var entity);
                typeof(RemoteEntity).GetMethod("_SetCommunication", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(entity, new object[] { link, AdauDevice.Handler, "01", new DalroVio.Entities.Communication.CommunicationAddress(IPAddress.Loopback) });
                typeof(RemoteEntity).GetMethod("_SetConnected", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(entity, new object[] { true });
                byte[] sent = null;
                var module = Task.Run(() =>
                {
                    while (true)
                    {
                        IPEndPoint from = null;
                        var frame = AdauDevice.Unescape(peer.Receive(ref from));
                        if (frame[1] != (byte)'0' || frame[2] != (byte)'1') continue;   // discovery goes to "FF"
                        sent = frame[8..^2];
                        var reply = AdauDevice.Frame(BitConverter.ToInt32(frame, 4), AdauDevice.Collection('R', 0x05100700, 1, 1));
                        peer.Send(reply, reply.Length, from);
                        return;
                    }
                });

                Assert.True(entity.ExecuteSync(new GetMuteCommand(1), 3000, out Operation operation));

                Assert.True(module.Wait(1000));
                Assert.Equal(AdauDevice.Collection('R', 0x05100700, 1), sent);
                Assert.True(Assert.IsType<UpdateMuteSwOperation>(operation).IsMuteOn);
            }
            finally
            {
                manager.Stop();
            }
        }
    }

    [Collection("Caliburn IoC")]
    public class AdauPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the Adau plug-in out of its assembly's folder, and
        // activating it hands the Adau handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheAdauPlugin_AndActivationRegistersTheHandler()
        {
            var assembly = typeof(AdauProtocolHandlerPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out _);

            var token = Assert.Single(tokens, t => t.Name == "Adau protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<AdauProtocolHandler>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

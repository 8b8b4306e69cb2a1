using System.Reflection;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.DSP4.Operations.Output.Channel;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Protocols.DSP4;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Diagnostics.Logging;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Plugins;
using Xunit;
using Dsp4Commands = DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using RcpUtilities = DalroVio.Audio.Network.Protocols.RCP.Utilities;

namespace Armonia.Tests.Dsp4Messages
{
    public class Dsp4ProtocolHandlerTests
    {
        private readonly ProtocolHandler m_handler = new ProtocolHandler();

        private ConversionContext Context()
        {
            var entity = (RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "DSP4|1", "DSP4", "1" }, null);
            return m_handler.CreateConversionContext(entity);
        }

        // A device reply: STX, then "D4A" 1 0, the tag, one read section ('R', address, size, data) and a CRC16 over
        // that body, escaped; ETX.
        private static byte[] Reply(int tag, uint address, byte[] data, bool goodCrc = true)
        {
            var body = new List<byte> { 68, 52, 65, 1, 0 };
            body.AddRange(BitConverter.GetBytes(tag));
            body.Add((byte)'R');
            body.AddRange(BitConverter.GetBytes(address));
            body.AddRange(BitConverter.GetBytes((ushort)data.Length));
            body.AddRange(data);
            var crc = (ushort)(CRC16.Compute(0, body.ToArray()) ^ (goodCrc ? 0 : 1));
            body.AddRange(BitConverter.GetBytes(crc));
            return new byte[] { 2 }.Concat(RcpUtilities.GetEscapedBuffer(body.ToArray(), 0, body.Count)).Append((byte)3).ToArray();
        }

        private List<DalroVio.Entities.Operation> Answer(ConversionContext context, OutgoingMessage request, byte[] reply)
        {
            var entries = m_handler.Slice(null, reply, 0, reply.Length) ?? Array.Empty<HandleableEntry>();
            return entries.SelectMany(e => m_handler.Convert(context, request, m_handler.Translate(null, e))).ToList();
        }

        private static byte[] Floats(params float[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();

        // A channel gain edit becomes one framed write of the gain to the channel's gain address.
        [Fact]
        public void ChannelGainCommand_BecomesFramedWriteToTheChannelGain()
        {
            var command = new Dsp4Commands.SetChannelGain(PresetNumberEnum.Current, DSPChannelIdentifier.Channel2, 0.5);

            var frame = Assert.Single(m_handler.Convert(Context(), command)).Encode();

            Assert.Equal(2, frame[0]);
            Assert.Equal(3, frame[^1]);
            var body = RcpUtilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
            Assert.Equal((byte)'W', body[4]);
            Assert.Equal(new ChannelGain1Addresses(1, PresetNumberEnum.Current).AbsoluteAddress, BitConverter.ToUInt32(body, 5));
            Assert.Equal(4, BitConverter.ToUInt16(body, 9));
            Assert.Equal(0.5f, BitConverter.ToSingle(body, 11));
            Assert.Equal(CRC16.Compute(0, body, 0, 15), BitConverter.ToUInt16(body, 15));
        }

        // The gain read goes out, the device's reply is routed by its memory area and becomes the
        // channel's gain (DSP gain times hardware gain).
        [Fact]
        public void ChannelGainRead_ReplyIsRoutedByItsAreaAndBecomesTheGain()
        {
            var context = Context();
            var request = (BaseOutgoingMessage)Assert.Single(m_handler.Convert(context, new Dsp4Commands.GetChannelGain(PresetNumberEnum.Current, DSPChannelIdentifier.Channel3)));
            var read = (DalroVio.Audio.Common.GenericRCPParametersCollection<ushort>)request.Collections[0];

            var operation = Assert.IsType<UpdateChannelGain>(Assert.Single(Answer(context, request, Reply(request.Tag32, read.Address, Floats(0.5f, 3f)))));

            Assert.Equal(DSPChannelIdentifier.Channel3, operation.dSPChannelIdentifier);
            Assert.Equal(1.5, operation.Value);
        }

        // Disabling all groups becomes one message that writes a zero enable word to each of the eight groups.
        [Fact]
        public void DisableAllGroups_WritesAZeroEnableWordToEveryGroup()
        {
            var request = (BaseOutgoingMessage)Assert.Single(m_handler.Convert(Context(), new DalroVio.Audio.Common.DSP4.Commands.Group.DisableAllGroups()));

            Assert.Equal(8, request.Collections.Count);
            var last = Assert.IsType<DalroVio.Audio.Common.RCPWriteParametersCollection>(request.Collections[7]);
            Assert.Equal(new EnableGroupAddresses(7).AbsoluteAddress, last.Address);
            Assert.Equal(new byte[4], last.Data);
        }

        // A frame with a bad checksum, or too short to hold one, never reaches the reply check; a reply about
        // another address is rejected.
        [Fact]
        public void DamagedOrShortReplies_AreDropped_AndReplyForAnotherAddressIsRejected()
        {
            var context = Context();
            var request = (BaseOutgoingMessage)m_handler.Convert(context, new Dsp4Commands.GetChannelGain(PresetNumberEnum.Current, DSPChannelIdentifier.Channel1)).Single();
            var read = (DalroVio.Audio.Common.GenericRCPParametersCollection<ushort>)request.Collections[0];

            Assert.Empty(Answer(context, request, Reply(request.Tag32, read.Address, Floats(1f, 1f), goodCrc: false)));
            Assert.Null(m_handler.Slice(null, new byte[] { 2, 68, 52, 65, 1, 0, 3 }, 0, 7));

            var other = new ChannelGainAreaAddresses(1, PresetNumberEnum.Current).AbsoluteAddress;
            var reject = Assert.IsType<ReportReject>(Assert.Single(Answer(context, request, Reply(request.Tag32, other, Floats(1f, 1f)))));
            Assert.Equal("Invalid Address", reject.Reason);
        }
    }

    // Activating a plug-in adds it to the plug-in manager's process-wide list of active plug-ins.
    [Collection("Caliburn IoC")]
    public class Dsp4ProtocolPluginTests
    {
        private sealed class Host : IProtocolHandlerPluginHost
        {
            public ILogWriterManager LogManager { get; } = new LogWriterManager();
            public ProtocolManager ProtocolManager { get; } = new ProtocolManager();
            public string PluginsDirectory => AppContext.BaseDirectory;
        }

        // Plug-in: the program's plug-in finder picks the DSP4 protocol plug-in out of its assembly's
        // folder and activating it hands its handler to the protocol manager.
        [Fact]
        public void PluginFinder_FindsTheDsp4Plugin_AndActivationRegistersItsHandler()
        {
            var assembly = typeof(ProtocolPlugin).Assembly.Location;
            var tokens = PluginManager.FindPlugins<ProtocolHandlerPlugin>(Path.GetDirectoryName(assembly), Path.GetFileName(assembly), false, out var messages);

            var token = Assert.Single(tokens, t => t.Name == "DSP4 Protocol");
            var host = new Host();
            token.Activate(host, out _);
            try
            {
                Assert.IsType<ProtocolHandler>(Assert.Single(host.ProtocolManager.Handlers.Values));
            }
            finally
            {
                token.Deactivate();
            }
        }
    }
}

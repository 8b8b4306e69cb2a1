using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Text;
using Armonia.Tests.AudioModels;
using Armonia.Tests.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands;
using DalroVio.Audio.Common.DSP4.MemoryMap;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.Groups;
using DalroVio.Audio.Models.Groups.Models;
using DalroVio.Audio.Protocols.DSP4;
using DalroVio.Audio.Protocols.DSP4.Messages;
using DalroVio.Entities;
using DalroVio.Mathematics;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Utilities;
using Xunit;
using RcpUtilities = DalroVio.Audio.Network.Protocols.RCP.Utilities;

namespace Armonia.Tests.Dsp4Model
{
    // The equalizers' response generators take the host's custom-curve library from the process-wide service provider.
    [Collection("Caliburn IoC")]
    public class Dsp4EntityJobTests : IDisposable
    {
        private static readonly FieldInfo ProviderField = typeof(PIoC).GetField("m_provider", BindingFlags.NonPublic | BindingFlags.Static)!;
        private readonly object m_previousProvider = ProviderField.GetValue(null);
        private readonly ProtocolHandler m_handler = new ProtocolHandler();
        private readonly ConversionContext m_context;
        private readonly TestLinker m_device = new TestLinker();
        private readonly DSP4 m_dsp4;

        // A DSP4 made by its model and linked; its initialization is answered with the device's system parameters
        // (input selection DigitalXLR, gain trim 1 = 0 dB), read and converted by the DSP4 protocol.
        public Dsp4EntityJobTests()
        {
            new PIoCServiceProvider(new[] { new TypeCatalog(typeof(EqualizerSyncTests.Curves), typeof(AudioCommonWindows.AoipPatchableTests.CultureHost)) });
            m_context = m_handler.CreateConversionContext((RemoteEntity)Activator.CreateInstance(typeof(RemoteEntity), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new CommunicationManager("TEST", 11, 4096), "DSP4|1", "DSP4", "1" }, null));
            m_dsp4 = (DSP4)new DSP4Model().CreateEntity(null);
            m_device.Link(m_dsp4);

            var read = Request(new GetSystemParametersData());
            var parameters = Ints(0, 0, (int)InputChannelSelectionEnum.DigitalXLR, 0, 0).Concat(BitConverter.GetBytes(1f)).ToArray();
            var update = Assert.IsType<UpdateSystemParametersData>(Assert.Single(Answer(read, parameters)));
            var initialization = (AggregatedOperation)Activator.CreateInstance(typeof(AggregatedOperation), BindingFlags.Instance | BindingFlags.NonPublic,
                null, new object[] { new Operation[] { update } }, null);
            m_device.Reply(m_dsp4, initialization, m_device.Sent.First());
            // The device's values differ from the entity's defaults: the user takes the device's ones.
            m_dsp4.ForceSynchronization(false);
        }

        public void Dispose()
        {
            m_dsp4.Dispose();
            ProviderField.SetValue(null, m_previousProvider);
        }

        private BaseOutgoingMessage Request(Command command) => (BaseOutgoingMessage)Assert.Single(m_handler.Convert(m_context, command));

        private static byte[] Ints(params int[] values) => values.SelectMany(BitConverter.GetBytes).ToArray();

        // The device's read reply: STX, "D4A" 1 0, the tag, one read section ('R', address, size, data), CRC16; ETX.
        private List<Operation> Answer(BaseOutgoingMessage request, byte[] data)
        {
            var read = (GenericRCPParametersCollection<ushort>)request.Collections[0];
            var body = new List<byte> { 68, 52, 65, 1, 0 };
            body.AddRange(BitConverter.GetBytes(request.Tag32));
            body.Add((byte)'R');
            body.AddRange(BitConverter.GetBytes(read.Address));
            body.AddRange(BitConverter.GetBytes((ushort)data.Length));
            body.AddRange(data);
            body.AddRange(BitConverter.GetBytes(CRC16.Compute(0, body.ToArray())));
            var reply = new byte[] { 2 }.Concat(RcpUtilities.GetEscapedBuffer(body.ToArray(), 0, body.Count)).Append((byte)3).ToArray();
            var entries = m_handler.Slice(null, reply, 0, reply.Length) ?? Array.Empty<HandleableEntry>();
            return entries.SelectMany(e => m_handler.Convert(m_context, request, m_handler.Translate(null, e))).ToList();
        }

        private T WaitSent<T>() where T : Command
        {
            for (int i = 0; i < 60; i++) // edits leave after the entity's 500 ms invoke delay
            {
                var sent = m_device.Sent.OfType<T>().LastOrDefault();
                if (sent != null)
                    return sent;
                Thread.Sleep(50);
            }
            throw new TimeoutException(typeof(T).Name + " not sent");
        }

        // Inputs: the device's system parameters set the input selection; an edit of it sends the
        // whole system parameter set, which the DSP4 protocol writes to the current preset's system parameters:
        // both routing modes, the new input, digital mode and backup as 32-bit numbers, then the linear gain trim.
        [Fact]
        public void InputSelection_DeviceValueIsShown_AndAnEditWritesTheSystemParameters()
        {
            Assert.False(m_dsp4.IsInitializing);
            Assert.Equal(InputChannelSelectionEnum.DigitalXLR, m_dsp4.InputRouting.RemoteState);
            Assert.Equal(InputChannelSelectionEnum.DigitalXLR, m_dsp4.InputRouting.EditableState);

            m_dsp4.InputRouting.EditableState = InputChannelSelectionEnum.DigitalStreamA;

            var frame = Request(WaitSent<SetSystemParametersData>()).Encode();
            var body = RcpUtilities.GetUnescapedBuffer(frame, 1, frame.Length - 2);
            Assert.Equal((byte)'W', body[4]);
            Assert.Equal(new SystemParametersAddresses(PresetNumberEnum.Current).AbsoluteAddress, BitConverter.ToUInt32(body, 5));
            Assert.Equal(24, BitConverter.ToUInt16(body, 9));
            Assert.Equal((int)InputChannelSelectionEnum.DigitalStreamA, BitConverter.ToInt32(body, 11 + 8));
            Assert.Equal(1f, BitConverter.ToSingle(body, 11 + 20));
        }

        // Locking: locking a channel's phase reverse writes the output EQ locking to the device.
        [Fact]
        public void OutputPhaseReverseLocking_IsWrittenToTheDevice()
        {
            m_dsp4.Modules[0].Channels[0].OutputEqualizer.PhaseReverse.EditableLocking = DalroVio.Entities.Components.LockingType.Locked;

            Assert.Equal(DalroVio.Entities.Components.LockingType.Locked, WaitSent<DalroVio.Audio.Common.DSP4.Commands.PresetLocking.SetOutputEqLocking>().Parameters.Channel1PhaseReverse);
        }

        // Presets: loading preset n copies device slot n + 2 (slots 0 and 1 are the device's own)
        // into the running slot 0.
        [Fact]
        public void PresetLoad_CopiesTheSlotTwoAboveThePresetIntoTheRunningOne()
        {
            m_dsp4.PresetLoad(3);

            var load = Assert.IsType<LoadPresetAndReadValues>(m_device.Sent.Last());
            var copy = Assert.IsType<SetCopyPresetCommand>(Assert.Single(load.Commands));
            Assert.Equal(5, copy.SourcePreset);
            Assert.Equal(0, copy.DestinationPreset);
        }

        // Presets: the device's preset area, read by the DSP4 protocol, gives the ten user presets
        // (43-byte records: name, password, lock flag; a blank name shows the flat name and its number); a reply
        // shorter than the area asked for is refused before it reaches the list.
        [Fact]
        public void PresetList_ParsesTheTenRecords_AndAShortReplyIsRefused()
        {
            var request = Request(new GetPresetList());
            var area = new byte[440];
            Encoding.ASCII.GetBytes("Main PA").CopyTo(area, 1 + 43 * 2);
            BitConverter.GetBytes((short)1234).CopyTo(area, 31 + 43 * 2);
            area[42 + 43 * 2] = 1;

            var list = m_dsp4.PresetListResponseHandle(Assert.IsType<UpdatePresetList>(Assert.Single(Answer(request, area))));

            Assert.Equal(10, list.Count);
            Assert.Equal("Main PA", list[2].Name);
            Assert.Equal(1234, list[2].Password);
            Assert.False(list[2].IsEditable);
            Assert.True(list[3].IsEditable);
            Assert.EndsWith("4", list[3].Name);

            var reject = Assert.IsType<ReportReject>(Assert.Single(Answer(request, area.Take(430).ToArray())));
            Assert.Equal("Invalid size", reject.Reason);
        }

        // Presets: an import writes the slot's lock flag as a save does, so an editable preset
        // stays editable.
        [Fact]
        public void PresetImport_WritesTheLockFlagAsASaveDoes()
        {
            var entry = new DalroVio.Audio.Entities.Presets.PresetEntry(MemoryTypeEnum.User, 4, string.Empty) { IsEditable = true };

            var import = Assert.IsType<SavePresetData>(m_dsp4.GetPresetImportCommand(entry).Commands[0]);
            m_dsp4.PresetSave(entry);

            Assert.Equal(Assert.IsType<SavePresetData>(m_device.Sent.Last()).IsEditable, import.IsEditable);
        }

        // Groups: the amplifier's group mute stays on while a muted group is still assigned when
        // another group leaves, and goes off when the last muted group leaves.
        [Fact]
        public void GroupMute_StaysOnWhileAMutedGroupRemains()
        {
            var muted = (BasicGroup)new BasicGroupModel().CreateEntity(Guid.NewGuid());
            var open = (BasicGroup)new BasicGroupModel().CreateEntity(Guid.NewGuid());
            muted.Mute.EditableState = true;
            m_dsp4.Groups.Add(muted);
            m_dsp4.Groups.Add(open);
            Assert.True(m_dsp4.PreOutputEqualizer.GroupMute.EditableState);

            m_dsp4.Groups.Remove(open);
            Assert.True(m_dsp4.PreOutputEqualizer.GroupMute.EditableState);
            Assert.True(m_dsp4.OverallGroupMute);

            m_dsp4.Groups.Remove(muted);
            Assert.False(m_dsp4.PreOutputEqualizer.GroupMute.EditableState);
        }
    }
}

using DalroVio.Audio;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Grouping;
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.KDSP;
using DalroVio.Entities.Components;
using Project4221.Proto.NotaPreset;
using Project4221.Proto.Server;
using ProtoBuf;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class AudioCommonVocabularyTests
    {
        // Channels are numbered from 1 (0 is NONE), DSP channels from 0.
        [Fact]
        public void ChannelAndDspChannelMapBothWays_NoneHasNoDspChannel()
        {
            Assert.Equal(DSPChannelIdentifier.Channel1, ChannelIdentifier.Channel1.AsDSPChannel());
            Assert.Equal(ChannelIdentifier.Channel8, ((DSPChannelIdentifier)7).AsChannel());
            Assert.Throws<NotSupportedException>(() => ChannelIdentifier.NONE.AsDSPChannel());
            Assert.Throws<NotSupportedException>(() => ((DSPChannelIdentifier)8).AsChannel());
        }

        [Theory]
        [InlineData(InputRouting.AESEBUIn, DSPInput.AES3)]
        [InlineData(InputRouting.NetworkIn, DSPInput.Network)]
        [InlineData(InputRouting.Stereo, DSPInput.Analogical)]
        public void InputRoutingGivesTheDspInput(InputRouting routing, DSPInput expected)
        {
            Assert.Equal(expected, routing.AsDSPInput());
        }

        // Locking settings travel as 2-bit fields, four to a byte, lowest bits first.
        [Fact]
        public void LockingBytesPackTwoBitsPerSetting()
        {
            var bytes = LockingHelper.GetLockingBytes(LockingType.Locked, LockingType.Hidden, LockingType.Unlocked, LockingType.Partial_IO, LockingType.Locked);

            Assert.Equal(new byte[] { 0b11_00_10_01, 0b01 }, bytes);
            Assert.Equal(bytes, LockingHelper.GetLockingBytes(new[] { LockingType.Locked, LockingType.Hidden }, LockingType.Unlocked, LockingType.Partial_IO, LockingType.Locked));
        }

        [Fact]
        public void KSeriesFirmwareStringNeedsFiveEntries_BadEntriesFailButOthersStay()
        {
            Assert.True(KSeriesHelper.TryGetFirmwareVersions("DSP: 1.2/FPGA: 3/BOOT: 4/KAESOP: 5/KFRONT: 6", out var versions));
            Assert.Equal(("1.2", "6"), (versions["DSP"], versions["KFRONT"]));

            Assert.False(KSeriesHelper.TryGetFirmwareVersions("DSP: 1.2/FPGA: 3/BOOT: 4/KAESOP:5/KFRONT: 6", out versions));
            Assert.Equal(4, versions.Count);
            Assert.False(KSeriesHelper.TryGetFirmwareVersions("DSP: 1/FPGA: 2/BOOT: 3/KAESOP: 4", out _));
            Assert.False(KSeriesHelper.TryGetFirmwareVersions(null, out _));
        }

        [Fact]
        public void ServerSourceRoundTripsThroughProtobuf()
        {
            var source = new pbSource { Name = "Radio", Type = pbSourceType.Dante, Kind = pbSourceKind.Stereo, AudioType = pbSourceAudioType.Radio };
            source.Channels.Add(new pbSourceChannel { Id = 2, Source = "L" });

            var copy = Roundtrip(source);

            Assert.Equal(("Radio", pbSourceType.Dante, pbSourceKind.Stereo, pbSourceAudioType.Radio), (copy.Name, copy.Type, copy.Kind, copy.AudioType));
            Assert.Equal((2u, "L"), (copy.Channels[0].Id, copy.Channels[0].Source));
        }

        // TxFlowInfo lists no fields: whatever a preset holds in it must be written back as read.
        [Fact]
        public void NotaPresetKeepsTheTxFlowFieldsItDoesNotList()
        {
            var withFlow = new AoipParams { latencyMs = 2 };
            var flow = new TxFlowInfo();
            Extensible.AppendValue(flow, 3, 48000u);
            Extensible.AppendValue(flow, 5, "tx-1");
            withFlow.txFlowInfo.Add(flow);

            var copy = Roundtrip(withFlow);

            Assert.Equal(2u, copy.latencyMs);
            Assert.Equal(48000u, Extensible.GetValue<uint>(copy.txFlowInfo[0], 3));
            Assert.Equal("tx-1", Extensible.GetValue<string>(copy.txFlowInfo[0], 5));
        }

        // The status is cloned through the untyped interface too (ICloneable<T> carries it).
        [Fact]
        public void FilterStatusCloneIsAnEqualButSeparateCopy()
        {
            var status = new IirFilterStatus { Enable = true, Frequency = 1000, Q = 0.7, Gain = -3, Index = 4 };

            var clone = (IirFilterStatus)((ICloneable)status).Clone();
            clone.Gain = -2;

            Assert.NotSame(status, clone);
            Assert.Equal(-3, status.Gain);
            Assert.True(status.IsEqual(status.Clone()));
            Assert.False(status.IsEqual(clone));
        }

        // On the percentage scale the warning threshold is 100 and the alarm threshold 150.
        [Fact]
        public void TemperatureAtTheAlarmThresholdIsTheAlarmPercentage()
        {
            Assert.Equal(TemperatureHelper.PERCENTAGE_ALARM, TemperatureHelper.ConvertDegreesToPercentage(90, 30, 70, 90));
        }

        // The groups block is a version byte and a bitmap byte; one byte alone is too short and decodes nothing.
        [Fact]
        public void GroupsBlockOfOneByteDecodesNothing()
        {
            Assert.False(new GroupsParametersCollection().Decode(new byte[] { 3 }, 0, 1, out var decoded));
            Assert.Equal(0, decoded);
        }

        private static T Roundtrip<T>(T value)
        {
            using var stream = new MemoryStream();
            Serializer.Serialize(stream, value);
            stream.Position = 0;
            return Serializer.Deserialize<T>(stream);
        }
    }
}

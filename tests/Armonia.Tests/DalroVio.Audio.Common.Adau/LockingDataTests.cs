using System.IO;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Entities.Components;
using Xunit;

namespace Armonia.Tests.Adau
{
    public class LockingDataTests
    {
        // Locking flags encoded for a 1-in/2-out device come back, bit by bit, from the reply operation.
        [Fact]
        public void LockingFlagsRoundTripThroughReplyOperation()
        {
            var sent = new LockingData(0x1234, 1, AdauBasedConfig.ADAU_ARC_1_2, true, false, true, false, true, false, true, false);
            Assert.Equal(new byte[] { 0x34, 0x12, 1, 0x88, 0x60 }, sent.Data.ToArray());
            var got = new UpdateLockingParametersOperation(1, sent.Data.ToArray()).Locking;
            Assert.Equal((ushort)0x1234, got.Code);
            Assert.Equal(16, got.Settings.Count);
            Assert.Equal(LockingType.Locked, got.Settings[0]);
            Assert.Equal(LockingType.Unlocked, got.Settings[2]);
            Assert.Equal(LockingType.Locked, got.Settings[4]);
            Assert.Equal(LockingType.Locked, got.Settings[9]);
            Assert.Equal(LockingType.Unlocked, got.Settings[11]);
        }

        // A header-only or unknown-version reply gives no settings.
        [Theory]
        [InlineData(new byte[] { 1, 0, 1 })]
        [InlineData(new byte[] { 1, 0, 9, 0xFF, 0xFF })]
        public void ShortOrUnknownLockingReplyGivesNoSettings(byte[] reply)
        {
            Assert.Empty(new LockingData(reply).Settings);
        }

        // Parameter blocks refuse an unknown version byte.
        [Fact]
        public void PeakLimiterRejectsUnknownVersion()
        {
            var buf = new byte[20];
            buf[0] = 2;
            Assert.False(new PeakLimiterParameters().Decode(buf, 0, buf.Length, out int n));
            Assert.Equal(0, n);
        }

        // Each parameter block decodes its own encoding when the buffer holds exactly that record.
        [Theory]
        [InlineData("filter")]
        [InlineData("crossover")]
        [InlineData("fd")]
        [InlineData("peak")]
        [InlineData("damping")]
        [InlineData("threshold")]
        [InlineData("tone")]
        [InlineData("gpio")]
        [InlineData("input")]
        public void BlockDecodesItsOwnExactEncoding(string kind)
        {
            ParametersCollection p = kind switch
            {
                "filter" => new ParametricFilterParameters(),
                "crossover" => new CrossoverFilterParameters(CrossoverFilterKind.HighPass),
                "fd" => new FdLimiterParameters(),
                "peak" => new PeakLimiterParameters(),
                "damping" => new DampingControlParameters(),
                "threshold" => new GpioThresholdParameters(),
                "tone" => new GpioToneGeneratorParameters(),
                "input" => new InputChannelParameters(),
                _ => new GpioChannelParameters(),
            };
            var ms = new MemoryStream();
            p.Encode(ms);
            var buf = ms.ToArray();
            Assert.True(p.Decode(buf, 0, buf.Length, out int n));
            Assert.Equal(buf.Length, n);
        }

        // The settings image is as long as BinarySize says (offsets into device memory use it) and
        // decodes from a buffer of exactly that length.
        [Fact]
        public void UiParametersImageMatchesBinarySizeAndDecodes()
        {
            var ui = new UiParameters(1, 1, 1) { MonoMix = true };
            ui.CheckUiParametersSize();
            var ms = new MemoryStream();
            ui.Encode(ms);
            var buf = ms.ToArray();
            Assert.Equal(ui.BinarySize, buf.Length);
            var got = new UiParameters(1, 1, 1);
            got.CheckUiParametersSize();
            Assert.True(got.Decode(buf, 0, buf.Length, out int n));
            Assert.Equal(buf.Length, n);
            Assert.True(got.MonoMix);
        }
    }
}

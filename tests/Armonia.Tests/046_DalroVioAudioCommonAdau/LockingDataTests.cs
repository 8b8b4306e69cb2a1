using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Operations;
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
    }
}

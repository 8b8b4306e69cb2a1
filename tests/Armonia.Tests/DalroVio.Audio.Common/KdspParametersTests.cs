using System.IO;
using DalroVio.Audio.Common.KDSP;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class KdspParametersTests
    {
        // Peak limiter settings travel as three shorts; times go out in whole milliseconds.
        [Fact]
        public void PeakLimiterRoundTripsThroughItsSixBytes()
        {
            var sent = new PeakLimiterParametersCollection { Threshold = -12.7, AttackTime = 0.0015, DecayTime = 0.25 };
            var stream = new MemoryStream();
            sent.Encode(stream);
            var bytes = stream.ToArray();
            Assert.Equal(6, bytes.Length);

            var received = new PeakLimiterParametersCollection();
            Assert.True(received.Decode(bytes, 0, bytes.Length, out var decoded));
            Assert.Equal(6, decoded);
            Assert.Equal(-12d, received.Threshold);
            Assert.Equal(0.001, received.AttackTime, 6);
            Assert.Equal(0.25, received.DecayTime, 6);
        }

        // A channel delay is sent as unsigned microseconds, so 40 ms (above the signed 16-bit range) reads back as 40 ms.
        [Fact]
        public void ChannelDelayAboveSignedRangeRoundTrips()
        {
            var stream = new MemoryStream();
            new ChannelParametersCollection { Delay = 0.04 }.Encode(stream);
            var bytes = stream.ToArray();

            var received = new ChannelParametersCollection();
            Assert.True(received.Decode(bytes, 0, bytes.Length, out _));
            Assert.Equal(0.04, received.Delay, 6);
        }

        [Fact]
        public void ShortPeakLimiterReplyDecodesNothing()
        {
            var received = new PeakLimiterParametersCollection();
            Assert.False(received.Decode(new byte[5], 0, 5, out var decoded));
            Assert.Equal(0, decoded);
        }
    }
}

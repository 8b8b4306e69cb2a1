using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Common.Grouping;
using Xunit;

namespace Armonia.Tests.AudioCommon
{
    public class DeviceDataTests
    {
        // Reads and writes of other memory ranges keep their own command ids, so neither replaces the other.
        [Fact]
        public void OtherRangesGetOtherCommandIds()
        {
            Assert.NotEqual(new ReadDeviceData(1, 23).CommandId, new ReadDeviceData(12, 3).CommandId);
            Assert.NotEqual(new WriteDeviceData(1, new byte[23]).CommandId, new WriteDeviceData(12, new byte[3]).CommandId);
        }

        // A group block short of its trailing delay float decodes nothing.
        [Fact]
        public void GroupBlockWithoutItsDelayDecodesNothing()
        {
            var group = new GroupParametersCollection();
            int count = (int)(GroupParametersCollection.SIZE - GroupParametersCollection.DELAY_SIZE);

            Assert.False(group.Decode(new byte[count], 0, count, out var decoded));
            Assert.Equal(0, decoded);
        }
    }
}

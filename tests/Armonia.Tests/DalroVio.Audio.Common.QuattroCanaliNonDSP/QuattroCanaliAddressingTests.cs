using DalroVio.Audio.Common.QuattroCanaliNonDSP;
using DalroVio.Network.Abstraction;
using Xunit;

namespace Armonia.Tests.QuattroCanali
{
    public class QuattroCanaliAddressingTests
    {
        [Fact]
        public void AddressingModes_MapBothWays_AndRejectOthers()
        {
            Assert.Equal(NetworkRouting.Dhcp, NetworkMode.Dhcp.ToNetworkRouting());
            Assert.Equal(NetworkMode.Static, NetworkRouting.Static.ToNetworkMode());
            Assert.Throws<System.IndexOutOfRangeException>(() => ((NetworkMode)9).ToNetworkRouting());
        }
    }
}

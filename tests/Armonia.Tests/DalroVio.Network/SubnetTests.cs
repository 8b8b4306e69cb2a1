using System.Net;
using DalroVio.Network;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class SubnetTests
    {
        [Theory]
        [InlineData("192.168.1.77", true)]
        [InlineData("192.168.2.77", false)]
        [InlineData("127.0.0.1", true)]          // loopback always counts as reachable
        [InlineData("255.255.255.255", true)]
        public void IsIPReachable_FollowsTheSubnetPrefix(string address, bool reachable)
        {
            var subnet = new IPAvailablesManager(IPAddress.Parse("192.168.1.20"), IPAddress.Parse("255.255.255.0"));

            Assert.Equal(reachable, subnet.IsIPReachable(IPAddress.Parse(address)));
            Assert.Equal((IPAddress.Parse("192.168.1.1"), IPAddress.Parse("192.168.1.254")), (subnet.MinIP, subnet.MaxIP));
        }

        // Every address is listed as serviceable, so the scans below ping nothing.
        private static List<IPAddress> Loopbacks(int first, int count) =>
            Enumerable.Range(first, count).Select(i => IPAddress.Parse("127.0.0." + i)).ToList();

        // A /25's network (.128) and broadcast (.255) addresses are not free host addresses.
        [Fact]
        public void RangeIps_OfASubnetSmallerThanA24_LeaveOutItsNetworkAndBroadcast()
        {
            var subnet = new IPAvailablesManager(IPAddress.Parse("127.0.0.130"), IPAddress.Parse("255.255.255.128"));

            Assert.Equal(Loopbacks(129, 126), subnet.GetRangeIps(count: 200, ipsServiceableRaw: Loopbacks(128, 128)));
        }

        // With the addresses from a high start onwards taken, the scan goes on with the free ones below the start.
        [Fact]
        public void RangeIps_FromAHighStart_GoOnBelowTheStart()
        {
            var subnet = new IPAvailablesManager(IPAddress.Parse("127.0.0.1"), IPAddress.Parse("255.255.255.0"));

            Assert.Equal(Loopbacks(1, 10), subnet.GetRangeIps(IPAddress.Parse("127.0.0.200"), 10, Loopbacks(200, 56), Loopbacks(0, 256)));
        }
    }
}

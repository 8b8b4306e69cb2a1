using System.Net;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]   // the UDP managers broadcast on loopback: one network test at a time
    public class UdpTransportTests
    {
        private static UdpLinkManager NewLinkManager(LinePeer peer) =>
            new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty);

        [Fact]
        public void Command_GoesOutOverUdp_AndTheReplyComesBackAsAnAcceptedReport()
        {
            using var peer = new LinePeer();
            var (manager, entity) = NetworkTestSetup.Connect(peer, NewLinkManager(peer));
            var command = new PingCommand();

            Assert.True(entity.IsConnected);
            Assert.Equal("M1", entity.ModelId);
            Assert.Equal(IPAddress.Loopback, entity.CommunicationAddress.Address);
            Assert.True(entity.ExecuteSync(command, 3000, out Operation operation));
            Assert.IsType<ReportAccept>(operation);
            Assert.Same(command, operation.Command);
            manager.Stop();
        }

        [Theory]
        [InlineData("NAK|{0}|busy\n", "busy")]   // refused by the device
        [InlineData("NAK|{0}\n", null)]          // malformed reply: no operation, the request fails
        public void RejectedOrMalformedReply_IsReportedToTheCaller(string reply, string reason)
        {
            using var peer = new LinePeer { Reply = (id, _) => string.Format(reply, id) };
            var (manager, entity) = NetworkTestSetup.Connect(peer, NewLinkManager(peer));
            int invalid = 0, failed = 0;
            manager.InvalidMessageReceived += (s, e) => invalid++;
            entity.CommandFailed += (s, e) => failed++;

            bool answered = entity.ExecuteSync(new PingCommand(), 3000, out Operation operation);

            if (reason != null)
            {
                Assert.True(answered);
                Assert.Equal(reason, Assert.IsType<ReportReject>(operation).Reason);
                Assert.Equal(0, failed);
            }
            else
            {
                Assert.False(answered);
                Assert.Equal(1, invalid);
                Assert.Equal(1, failed);
                Assert.True(SpinWait.SpinUntil(() => !entity.IsConnected, 1000));   // one failed request disconnects on a UDP link (just after the command fails)
            }
            manager.Stop();
        }

        [Fact]
        public void UnansweredRequest_IsSentAgain_WhileRetriesAreLeft()
        {
            using var peer = new LinePeer { Reply = (id, attempt) => attempt == 1 ? null : $"ACK|{id}\n" };
            var (manager, entity) = NetworkTestSetup.Connect(peer, NewLinkManager(peer));
            int timedOut = 0;
            manager.RequestMessageTimedOut += (s, e) => timedOut++;

            Assert.True(entity.ExecuteSync(new PingCommand { Retries = 1 }, 3000, out Operation operation));
            Assert.IsType<ReportAccept>(operation);
            Assert.Equal(1, timedOut);
            manager.Stop();
        }

        [Fact]
        public void LinkManagerLifecycle_FollowsTheCommunicationManager()
        {
            using var peer = new LinePeer();
            var first = NewLinkManager(peer);
            var (manager, entity) = NetworkTestSetup.Connect(peer, first);
            var second = new UdpLinkManager(new IPEndPoint(IPAddress.Parse("127.0.0.2"), 0), peer.Port);
            int removed = 0;
            manager.LinkManagerRemoved += (s, e) => removed++;

            Assert.False(manager.AddLinkManager(first));          // one manager a key
            Assert.True(manager.AddLinkManager(second));
            Assert.True(second.IsRunning);                        // added while running: started

            manager.Stop();
            Assert.False(first.IsRunning);
            Assert.False(entity.IsConnected);
            Assert.False(entity.ExecuteSync(new PingCommand(), 500, out _));

            manager.Start();
            Assert.True(first.IsRunning && second.IsRunning);
            Assert.True(manager.RemoveLinkManager(second));
            Assert.False(second.IsRunning);
            Assert.False(manager.RemoveLinkManager(second));
            Assert.Equal(1, removed);
            manager.Stop();
        }
    }
}

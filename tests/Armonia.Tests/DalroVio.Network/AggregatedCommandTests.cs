using System.Net;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Abstraction.Udp;
using DalroVio.Network.Extensions;
using Xunit;

namespace Armonia.Tests.Network
{
    [Collection("Network")]
    public class AggregatedCommandTests
    {
        private sealed class Recorded : AggregatedCommand
        {
            public Recorded(params Command[] parts) : base(parts) { }
            public List<string> Hooks { get; } = new List<string>();
            protected override void OnInnerCommandSucceeded(Command c, Operation o) => Hooks.Add($"ok{Commands.IndexOf(c)}");
            protected override void OnInnerCommandFailed(Command c) => Hooks.Add($"failed{Commands.IndexOf(c)}");
        }

        private static (CommunicationManager, RemoteEntity) Connect(LinePeer peer) =>
            NetworkTestSetup.Connect(peer, new UdpLinkManager(new IPEndPoint(IPAddress.Loopback, 0), peer.Port, int.MaxValue, IPAddress.Parse("255.0.0.0"), string.Empty));

        // The second of three parts is accepted, refused or unanswered: the run stops at a failed
        // part; an answer comes back as one AggregatedOperation, no answer fails the aggregate.
        [Theory]
        [InlineData("ACK|{0}\n", "ok0 ok1 ok2", 3, 3)]
        [InlineData("NAK|{0}|busy\n", "ok0 failed1", 2, 2)]
        [InlineData(null, "ok0 failed1", 2, 0)]
        public void Parts_AreSentOneAfterTheOther_UntilOneFails(string second, string hooks, int sent, int answers)
        {
            int requests = 0;
            using var peer = new LinePeer { Reply = (id, _) => ++requests != 2 ? $"ACK|{id}\n" : second == null ? null : string.Format(second, id) };
            var (manager, entity) = Connect(peer);
            var invoked = new List<Command>();
            var failed = new List<Command>();
            entity.OperationInvoked += (s, e) => invoked.Add(e.Operation.Command);
            entity.CommandFailed += (s, e) => failed.Add(e.Command);
            var parts = new Command[] { new PingCommand(), new PingCommand(), new PingCommand() };
            var aggregate = new Recorded(parts);

            Assert.Equal(answers > 0, entity.ExecuteSync(aggregate, 5000, out Operation operation));

            Assert.Equal(hooks, string.Join(" ", aggregate.Hooks));
            Assert.Equal(sent, requests);
            Assert.Equal(answers > 0 ? new Command[] { aggregate } : new Command[0], invoked);   // parts' answers are not raised alone
            Assert.Equal(answers > 0 ? new Command[0] : new Command[] { aggregate }, failed);
            if (answers > 0)
            {
                var ops = Assert.IsType<AggregatedOperation>(operation).Operations.ToList();
                Assert.Equal(parts.Take(answers), ops.Select(o => o.Command));
                Assert.Equal(answers == 2, operation.HasReportReject(out _));
            }
            manager.Stop();
        }

        // The first part's answer decides what the command adds while it runs: main and last, or else.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void ConditionalAggregate_AddsItsNextParts_FromTheFirstAnswer(bool pass)
        {
            using var peer = new LinePeer();
            var (manager, entity) = Connect(peer);
            Command first = new PingCommand(), main = new PingCommand(), other = new PingCommand(), last = new PingCommand();
            var aggregate = new ConditionalAggregatedCommand(first, main, other, last, op => pass && op is ReportAccept);

            Assert.True(entity.ExecuteSync(aggregate, 5000, out Operation operation));

            var expected = pass ? new[] { first, main, last } : new[] { first, other };
            Assert.Equal(expected, ((AggregatedOperation)operation).Operations.Select(o => o.Command));
            manager.Stop();
        }
    }
}

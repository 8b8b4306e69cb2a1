using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Network;
using DalroVio.Network.Extensions;
using Xunit;

namespace Armonia.Tests.Entities;

public class AggregatedCommandTests
{
    private sealed class Part : Command
    {
        public Part(string id) : base(id) { }
        public override string CommandId => (string)Parameters[0];
    }

    // An aggregate that, like the firmware readers, queues a follow-up when a part succeeds.
    private sealed class Chain : AggregatedCommand
    {
        public Chain(params Command[] parts) : base(parts) { }
        public Command Next;
        public void Answer(Command c, Operation o) => OnInnerCommandSucceeded(c, o);
        protected override void OnInnerCommandSucceeded(Command command, Operation operation)
        {
            if (!operation.HasReportRejectOrNull(out _)) Add(Next);
        }
    }

    [Fact]
    public void InnerSuccess_QueuesFollowUpOnce_RejectQueuesNothing()
    {
        Part a = new("A1"), b = new("B");
        var chain = new Chain(a, b) { Next = new Part("C") };

        chain.Answer(a, new ReportReject("busy"));
        Assert.Equal(2, chain.Commands.Count);
        chain.Answer(a, new ReportAccept());
        chain.Answer(b, new ReportAccept());
        Assert.Equal(new Command[] { a, b, chain.Next }, chain.Commands);
        Assert.Equal("A1B", chain.CommandId);
        Assert.Equal(new Command[] { a, b, chain.Next, a }, new Chain(chain, a).GetAllSubCommands(false));
        Assert.Throws<ArgumentNullException>(() => new Chain(a, null));
    }

    [Theory]
    [InlineData("busy", "busy")]
    [InlineData(null, "Unknown reason")]
    public void RejectAnswer_GivesItsReason(string reason, string expected)
    {
        Assert.True(new ReportReject(reason).HasReportRejectOrNull(out var got));
        Assert.Equal(expected, got);
        Assert.True(((Operation)null).HasReportRejectOrNull(out got));
        Assert.Equal("Null operation", got);
        Assert.False(new ReportAccept().HasReportRejectOrNull(out _));
    }
}

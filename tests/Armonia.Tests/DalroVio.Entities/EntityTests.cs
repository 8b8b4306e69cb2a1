using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.FastSerialization;
using Xunit;

namespace Armonia.Tests.Entities;

public class EntityTests
{
    // Links a new amplifier and answers its initialization with the device's gain.
    private static (TestAmp amp, TestLinker dev) Linked(TestModel model = null, double deviceGain = 0)
    {
        var amp = new TestAmp(model ?? new TestModel());
        var dev = new TestLinker();
        dev.Link(amp);
        Assert.True(amp.IsInitializing);
        dev.Reply(amp, new GainReport { Gain = deviceGain });
        Assert.False(amp.IsInitializing);
        return (amp, dev);
    }

    [Fact]
    public void Edit_IsSentAsCommand_AndConfirmedByDeviceReport()
    {
        var (amp, dev) = Linked();
        amp.Gain.EditableState = -12;

        Assert.Equal(-12, Assert.IsType<SetGain>(dev.Sent.Last()).Value);
        Assert.Equal(StateSynchronization.Updating, amp.Gain.Synchronization);
        Assert.Single(amp.GetWaitingResponseCommands(c => c is SetGain));

        Assert.True(dev.Reply(amp, new GainReport { Gain = -12 }));
        Assert.Equal(StateSynchronization.Synchronized, amp.Gain.Synchronization);
        Assert.Equal(-12, amp.Gain.RemoteState);
        Assert.Empty(amp.GetWaitingResponseCommands(null));
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeviceValueDifferentAtLinkUp_IsReported_ThenPushedOrRolledBack(bool pushLocal)
    {
        var amp = new TestAmp(new TestModel());
        var dev = new TestLinker();
        amp.Gain.EditableState = -20; // offline edit: nothing to send to
        DesynchronizedEventArgs reported = null;
        InitializationSucceededEventArgs done = null;
        amp.DesynchronizationHandler = (s, a) => { reported = a; if (pushLocal) a.Realign = true; };
        amp.InitializationSucceeded += (s, a) => done = a;

        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = -3 });

        Assert.Equal(-20.0, Assert.Single(reported.Entries).LocalValue);
        if (pushLocal)
        {
            Assert.Equal(-20, Assert.IsType<SetGain>(dev.Sent.Last()).Value);
            dev.Reply(amp, new GainReport { Gain = -20 });
        }
        else
        {
            Assert.Null(done);
            amp.ForceSynchronization(false);
        }

        Assert.Equal(pushLocal ? -20 : -3, amp.Gain.EditableState);
        Assert.Equal(StateSynchronization.Synchronized, amp.Gain.Synchronization);
        Assert.True(done.WasDesynchronized);
    }

    [Theory]
    [InlineData(25, 10)]
    [InlineData(-80, -60)]
    [InlineData(-6, -6)]
    public void OutOfRangeValues_AreCoerced_OnRemoteAndEditableSide(double value, double expected)
    {
        var (amp, dev) = Linked();
        dev.Reply(amp, new GainReport { Gain = value });
        Assert.Equal(expected, amp.Gain.RemoteState);
        Assert.Equal(value != expected, amp.Gain.IsValueCoerced);

        amp.Gain.EditableState = value;
        Assert.Equal(value, amp.Gain.RawEditableState);
        Assert.Equal(expected, amp.Gain.EditableState);
    }

    [Fact]
    public void DeviceChangingAValue_IsReportedThroughSynchronizationAndAlarms()
    {
        var (amp, dev) = Linked();
        Assert.Equal(AlarmSeverity.None, amp.GlobalAlarm);
        var desynchronized = 0;
        amp.Gain.Desynchronized += (s, e) => desynchronized++;

        dev.Reply(amp, new GainReport { Gain = 8 });

        Assert.Equal(1, desynchronized);
        Assert.Equal(AlarmSeverity.Warning, amp.GlobalAlarm);
        Assert.Equal("Gain high", amp.GlobalAlarmDescription);
        // the local value is sent back to the device silently
        Assert.Equal(0, Assert.IsType<SetGain>(dev.Sent.Last()).Value);
    }

    [Fact]
    public void Operations_AreRoutedByType_OnlyWhileLinked()
    {
        var amp = new TestAmp(new TestModel());
        var seen = new List<string>();
        amp.OperationIgnored += (s, a) => seen.Add("ignored");
        amp.OperationUnhandled += (s, a) => seen.Add("unhandled");
        amp.OperationRejected += (s, a) => seen.Add("rejected");
        amp.OperationExecuted += (s, a) => seen.Add("executed");

        Assert.False(amp.Execute(new GainReport { Gain = 5 }));
        Assert.False(amp.Gain.IsRemoteStateValid);

        new TestLinker().Link(amp);
        Assert.Null(amp.Execute(new OtherReport()));
        Assert.True(amp.Register(typeof(OtherReport), _ => false));
        Assert.False(amp.Register(typeof(OtherReport), _ => true));
        Assert.False(amp.Execute(new OtherReport()));
        Assert.True(amp.Execute(new GainReport { Gain = 5 }));
        Assert.Throws<ArgumentException>(() => amp.Register(typeof(string), _ => true));

        Assert.Equal(new[] { "ignored", "unhandled", "rejected", "executed" }, seen);
        Assert.True(amp.IsInitializing); // answers to other commands do not complete the initialization
    }

    [Fact]
    public void ModelPredicates_DiscardCommands_AndDelayedInvokesOfOneIdAreMerged()
    {
        var model = new TestModel();
        var (amp, dev) = Linked(model);
        Assert.Throws<ArgumentException>(() => model.AddInvokePredicate(typeof(string), (c, p) => true));
        Assert.True(model.AddInvokePredicate(typeof(SetName), (c, p) => false));
        Command discarded = null, replacedBy = null;
        amp.CommandDiscarded += (s, a) => (discarded, replacedBy) = (a.Command, a.NewCommand);

        Assert.False(amp.InvokeCommand(new SetName("x")));
        Assert.IsType<SetName>(discarded);
        Assert.True(model.RemoveInvokePredicate(typeof(SetName)));
        Assert.True(amp.InvokeCommand(new SetName("x")));

        var count = dev.Sent.Count;
        var first = new SetGain(1);
        var second = new SetGain(2);
        Assert.Equal(DelayedInvokeResult.Sent, amp.InvokeCommand(first, TimeSpan.FromMilliseconds(50)));
        Assert.Equal(DelayedInvokeResult.Changed, amp.InvokeCommand(second, TimeSpan.FromMilliseconds(50)));
        Assert.Same(first, discarded);  // the replaced command is reported with its replacement
        Assert.Same(second, replacedBy);
        Assert.True(SpinWait.SpinUntil(() => dev.Sent.Count > count, 2000));
        Thread.Sleep(100);
        Assert.Equal(2, Assert.IsType<SetGain>(Assert.Single(dev.Sent.Skip(count))).Value);
    }

    [Fact]
    public void InitializationCommandFailure_IsReported_AndLinkLossAbortsARunningInitialization()
    {
        var amp = new TestAmp(new TestModel());
        var dev = new TestLinker();
        var log = new List<string>();
        amp.InitializationStarted += (s, a) => log.Add("started");
        amp.InitializationFailed += (s, a) => log.Add("failed");
        amp.InitializationAborted += (s, a) => log.Add("aborted");

        dev.Link(amp);
        dev.Fail(amp, dev.Sent.Last());
        dev.SetActive(amp, false);
        dev.SetActive(amp, true);
        dev.SetActive(amp, false);

        Assert.Equal(new[] { "started", "failed", "started", "aborted" }, log);
        Assert.False(amp.IsInitializing);
    }

    [Fact]
    public void Status_KeepsEditableValues_AcrossSerialization()
    {
        var amp = new TestAmp(new TestModel());
        amp.Gain.EditableState = -7;
        amp.Name = "Stage left";

        using var writer = new SerializationWriter();
        amp.GetStatus().SerializeOwnedData(writer, null);
        var copy = new BaseStatus();
        copy.DeserializeOwnedData(new SerializationReader(writer.ToArray()), null);
        var other = new TestAmp(new TestModel());
        other.SetStatus(copy);

        Assert.Equal(-7, other.Gain.EditableState);
        Assert.Equal("Stage left", other.Name);
    }

    private class Block : ComponentContainer, IRestrictedComponentContainer
    {
        public bool Restricted { get; set; }
        public bool AllowsDefaultCommandSend { get; set; }
        public bool AllowsVirtualStatusSet { get; set; }
        public string RestrictId => "block";
        protected override string GetContainerName() => "Block";
        protected override IComponentContainer GetParent() => null;
    }

    [Theory]
    [InlineData(false, false, 4.0, 4.0)]
    [InlineData(true, true, -3.0, -3.0)]
    [InlineData(true, false, -3.0, null)]
    public void RestrictedContainer_KeepsDefault_AndSendsItOnlyWhenAllowed(bool restricted, bool sendDefault, double expected, double? lastSent)
    {
        var block = new Block { Restricted = restricted, AllowsDefaultCommandSend = sendDefault };
        var sent = new List<double>();
        var level = new RemoteableComponent.WithCommand<double>(block, new StateDetails<double>(-3), sent.Add, () => true, "Level");

        level.EditableState = 4;
        level.RequestSynchronize();

        Assert.Equal(expected, level.EditableState);
        Assert.Equal(lastSent, sent.Count == 0 ? null : sent.Last());
    }

    private class Rule : DalroVio.Entities.Restrictions.Restriction
    {
        private readonly bool m_passes;
        public Rule(bool passes) { m_passes = passes; }
        public override bool VerifyRestriction(IEntity entity) => m_passes;
    }

    private class Rules : IProvideRestrictions
    {
        public bool TryGetBlockRestrictions(string restrictionId, out IList<DalroVio.Entities.Restrictions.Restriction> restrictions)
        {
            restrictions = new List<DalroVio.Entities.Restrictions.Restriction> { new Rule(false) { AllowsDefaultCommandSend = true, AllowsVirtualStatusSet = true }, new Rule(true) { AllowsDefaultCommandSend = false, AllowsVirtualStatusSet = false } };
            return true;
        }
    }

    // Only the failing rule sets the permissions; a passing rule after it narrows none.
    [Fact]
    public void Restrictions_NarrowPermissionsOnlyByFailingRules()
    {
        Assert.True(DalroVio.Entities.Restrictions.BlockAvailability.TryGetRestrictionInfos("block", new TestAmp(new TestModel()), new Rules(), out var restricted, out var allowCommandSend, out var allowEditableSet));

        Assert.True(restricted);
        Assert.True(allowCommandSend);
        Assert.True(allowEditableSet);
    }

    [Fact]
    public void Locker_UnlocksOnlyWithItsCode()
    {
        var locker = new LockerComponent<ushort>(null, new StateDetails<ushort>(0));
        Assert.True(locker.Lock(1234));
        Assert.False(locker.Lock(1));
        Assert.False(locker.Unlock(1));
        Assert.True(locker.IsLocked);
        Assert.True(locker.ReLock(1234, 42));
        Assert.False(locker.CanUnlock(1234));
        Assert.True(locker.Unlock(42));
        Assert.False(locker.IsLocked);
    }
}

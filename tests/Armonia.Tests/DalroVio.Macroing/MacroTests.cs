using Armonia.Tests.Entities;
using DalroVio.Entities;
using DalroVio.Macroing;
using Xunit;

namespace Armonia.Tests.Macroing;

public class MacroTests
{
    private static FunctionMacroAction Fn(string name, MacroFunctionCallback f, MacroActionCanExecuteCallback canExecute = null) =>
        new(new MacroFunction(name, null, f), canExecute: canExecute);

    private static (TestAmp amp, TestLinker dev) LinkedAmp()
    {
        var amp = new TestAmp(new TestModel());
        var dev = new TestLinker();
        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 0 }); // answers the initialization
        return (amp, dev);
    }

    // Plays until the macro leaves Running (actions run on the thread pool).
    private static MacroState Run(Macro macro, Action<Macro> start)
    {
        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (e.PropertyName == "OverallState" && macro.OverallState != MacroState.Running) done.Set(); };
        start(macro);
        Assert.True(done.Wait(5000));
        return macro.OverallState;
    }

    [Fact]
    public void Play_RunsFunctionThenDeviceCommand_CollectingResults()
    {
        var (amp, dev) = LinkedAmp();
        // the device answers each SetGain with a report of the new gain
        amp.CommandInvoked += (s, a) => { if (a.Command is SetGain g) dev.Reply(amp, new GainReport { Gain = g.Value }, g); };
        var macro = new Macro(amp);
        macro.Import(
            Fn("read", (MacroActionArgs a, ref object r) => { r = ((TestAmp)a.Target).Gain.RemoteState; return true; }),
            new InvokeCommandMacroAction("SetGain", a => new SetGain((double)a.Results[0] - 6), requiresCommunicationPause: false));

        Assert.Equal(MacroState.Succeeded, Run(macro, m => m.Play()));

        var results = macro.GetCurrentResults();
        Assert.Equal(0.0, results[0]);
        var report = Assert.IsType<GainReport>(results[1]);
        Assert.Equal(-6.0, Assert.IsType<SetGain>(report.Command).Value);
        Assert.Equal(1.0, macro.GetCompletionRatio());
        Assert.Equal(MacroActionState.Succeeded, macro.GetActionState(1));
    }

    [Fact]
    public void FailedAction_RaisesFailed_ThenRetryResumesAtIt()
    {
        int calls = 0;
        var macro = new Macro(new TestAmp(new TestModel()));
        macro.Import(
            Fn("a", (MacroActionArgs a, ref object r) => { r = "A"; return true; }),
            Fn("b", (MacroActionArgs a, ref object r) => { r = "B"; return ++calls > 1; }),
            Fn("c", (MacroActionArgs a, ref object r) => { r = string.Join("", a.Results); return true; }));
        MacroFailedEventArgs failed = null;
        macro.Failed += (s, e) => failed = e;

        Assert.Equal(MacroState.Failed, Run(macro, m => m.Play()));
        Assert.True(SpinWait.SpinUntil(() => failed != null, 5000)); // raised just after the state change
        Assert.Same(macro.Actions[1], failed.Action);
        Assert.Equal(new object[] { "A" }, macro.GetCurrentResults());
        Assert.Equal(MacroActionState.Succeeded, macro.GetActionState(0));
        Assert.Equal(MacroActionState.Failed, macro.GetActionState(1));
        Assert.Equal(MacroActionState.Queued, macro.GetActionState(2));
        Assert.Equal(1.0 / 3, macro.GetCompletionRatio());

        // Play does nothing on a failed macro; Retry runs b again, not a
        macro.Play();
        Assert.Equal(MacroState.Failed, macro.OverallState);
        Assert.Equal(MacroState.Succeeded, Run(macro, m => m.Retry()));
        Assert.Equal(new object[] { "A", "B", "AB" }, macro.GetCurrentResults());
    }

    [Fact]
    public void HandledAutoRetry_RetriesAutomatically_CountingRetries()
    {
        var retries = new List<int>();
        int calls = 0;
        var macro = new Macro(new TestAmp(new TestModel()));
        macro.Import(Fn("flaky", (MacroActionArgs a, ref object r) => ++calls > 2));
        macro.Failed += (s, e) => { retries.Add(e.Retries); e.Handled = e.AutoRetry = true; };

        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (macro.OverallState == MacroState.Succeeded) done.Set(); };
        macro.Play();

        Assert.True(done.Wait(5000));
        Assert.Equal(new[] { 0, 1 }, retries);
    }

    [Fact]
    public void SkippedAction_StoresUndefined_AndReadsAsSkipped()
    {
        var macro = new Macro(new TestAmp(new TestModel()));
        macro.Import(
            Fn("skip", (MacroActionArgs a, ref object r) => true, (MacroActionArgs a, out bool skip) => { skip = true; return false; }),
            Fn("next", (MacroActionArgs a, ref object r) => true));

        Assert.Equal(MacroState.Succeeded, Run(macro, m => m.Play()));
        Assert.Same(MacroAction.Undefined, macro.GetCurrentResults()[0]);
        Assert.Same(MacroAction.NoResult, macro.GetCurrentResults()[1]);
        Assert.Equal(MacroActionState.Skipped, macro.GetActionState(0));
        Assert.Equal(MacroActionState.Succeeded, macro.GetActionState(1));
    }

    [Fact]
    public void Import_DropsActionsTheTargetDoesNotSupport()
    {
        var macro = new Macro("not an entity");
        macro.Import(Fn("fn", (MacroActionArgs a, ref object r) => true),
            new InvokeCommandMacroAction(new SetGain(1)));

        Assert.Empty(macro.Actions);
    }

    [Theory]
    [InlineData(true, MacroState.Succeeded)]
    [InlineData(false, MacroState.Failed)]
    public void InvokeCommand_SucceedsOnlyWhenCallbackAcceptsTheOperation(bool accept, MacroState expected)
    {
        var (amp, dev) = LinkedAmp();
        amp.CommandInvoked += (s, a) => { if (a.Command is SetGain g) dev.Reply(amp, new GainReport { Gain = g.Value }, g); };
        var macro = new Macro(amp);
        macro.Import(new InvokeCommandMacroAction(new SetGain(3), requiresCommunicationPause: false,
            hasSucceeded: (c, op) => accept && op.Command == c));

        Assert.Equal(expected, Run(macro, m => m.Play()));
    }

    [Fact]
    public void InvokeCommand_CommandFailedByDevice_FailsMacro()
    {
        var (amp, dev) = LinkedAmp();
        amp.CommandInvoked += (s, a) => { if (a.Command is SetGain g) dev.Fail(amp, g); };
        var macro = new Macro(amp);
        macro.Import(new InvokeCommandMacroAction(new SetGain(3), requiresCommunicationPause: false));

        Assert.Equal(MacroState.Failed, Run(macro, m => m.Play()));
    }

    [Theory]
    [InlineData(true, MacroState.Succeeded)]
    [InlineData(false, MacroState.Failed)]
    public void InvokeCommandWithPause_EndsWithReinitialization_OrFailsOnLinkDown(bool reinitialize, MacroState expected)
    {
        var (amp, dev) = LinkedAmp();
        amp.CommandInvoked += (s, a) =>
        {
            if (a.Command is SetGain g) dev.Reply(amp, new GainReport { Gain = g.Value }, g);
            else if (a.Command is GetAll all && reinitialize) dev.Reply(amp, new GainReport { Gain = -1 }, all);
        };
        var macro = new Macro(amp);
        macro.Import(new InvokeCommandMacroAction(new SetGain(-1)));

        var state = Run(macro, m =>
        {
            m.Play();
            if (!reinitialize)
            {
                SpinWait.SpinUntil(() => dev.Sent.Count(c => c is GetAll) == 2, 5000);
                dev.SetActive(amp, false);
            }
        });

        Assert.Equal(expected, state);
        // the link was resumed with a new initialization after the command
        Assert.Contains(dev.Sent.SkipWhile(c => c is not SetGain), c => c is GetAll);
        Assert.False(amp.IsCommunicationLinkPaused);
    }

    [Fact]
    public void InvokeCommandWithPause_LeavesALinkPausedByAnotherPaused()
    {
        var (amp, dev) = LinkedAmp();
        amp.CommandInvoked += (s, a) =>
        {
            if (a.Command is SetGain g) dev.Reply(amp, new GainReport { Gain = g.Value }, g);
            else if (a.Command is GetAll all) dev.Reply(amp, new GainReport { Gain = -1 }, all);
        };
        amp.PauseCommunicationLink();
        var macro = new Macro(amp);
        macro.Import(new InvokeCommandMacroAction(new SetGain(-1)));

        Assert.Equal(MacroState.Succeeded, Run(macro, m => m.Play()));
        Assert.True(amp.IsCommunicationLinkPaused);
    }

    [Fact]
    public void PausedDelay_WaitsOnlyTheRestAfterResume()
    {
        var macro = new Macro(new TestAmp(new TestModel()));
        // the token runs from the thread pool: wait until it has started, not only the macro
        using var started = new ManualResetEventSlim();
        macro.Import(new DelayMacroAction(TimeSpan.FromMilliseconds(2000), (MacroActionArgs a, out bool skip) => { skip = false; started.Set(); return true; }));
        macro.Play();
        Assert.True(started.Wait(5000));
        Thread.Sleep(300);
        macro.Pause();
        Assert.Equal(MacroState.Paused, macro.OverallState);
        Thread.Sleep(300); // a paused delay does not run out

        var resumed = DateTime.Now;
        Assert.Equal(MacroState.Succeeded, Run(macro, m => m.Play()));
        Assert.InRange((DateTime.Now - resumed).TotalMilliseconds, 1000, 8000);
    }

    [Theory]
    [InlineData(false, MacroState.Succeeded)]
    [InlineData(true, MacroState.Failed)]
    public void AcknowledgedFunction_FollowsItsDelayedCommandWhenReplaced_UntilTheDeviceAnswers(bool fail, MacroState expected)
    {
        var model = new TestModel();
        var amp = new TestAmp(model);
        var dev = new TestLinker();
        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 0 });
        // another gain edit arrives while the macro's SetGain(1) still waits, and replaces it
        model.AddInvokePredicate(typeof(SetGain), (c, p) =>
        {
            if (((SetGain)c).Value == 1) Task.Delay(50).ContinueWith(_ => amp.InvokeCommand(new SetGain(2), TimeSpan.FromMilliseconds(1000), true));
            return true;
        });
        amp.CommandInvoked += (s, a) =>
        {
            if (a.Command is SetGain g)
                if (fail) dev.Fail(amp, g); else dev.Reply(amp, new GainReport { Gain = g.Value }, g);
        };
        var macro = new Macro(amp);
        macro.Import(new AcknowledgedFunctionMacroAction(new MacroFunction("f", null, (MacroActionArgs a, ref object r) => { r = "done"; return true; }),
            new SetGain(1), TimeSpan.FromMilliseconds(1000)));

        Assert.Equal(expected, Run(macro, m => m.Play()));
        // only the replacement went out (a device report of a new gain may be followed by the entity's own edits)
        Assert.Equal(2, dev.Sent.OfType<SetGain>().First().Value);
        Assert.DoesNotContain(dev.Sent, c => c is SetGain { Value: 1 });
        if (!fail) Assert.Equal("done", macro.GetCurrentResults()[0]);
    }

    [Theory]
    [InlineData(true, MacroState.Failed)]
    [InlineData(false, MacroState.Succeeded)]
    public void AcknowledgedFunction_WithoutLink_SendsNothing_AndFailsOnlyIfAsked(bool failIfNoLink, MacroState expected)
    {
        var (amp, dev) = LinkedAmp();
        dev.SetActive(amp, false);
        var macro = new Macro(amp);
        macro.Import(new AcknowledgedFunctionMacroAction(new MacroFunction("f", null, (MacroActionArgs a, ref object r) => true), new SetGain(1), failIfNoLink: failIfNoLink));

        Assert.Equal(expected, Run(macro, m => m.Play()));
        Assert.DoesNotContain(dev.Sent, c => c is SetGain);
    }
}

using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Features.PresetManager.Actions;
using DalroVio.Macroing;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class SetStatusMacroActionTests
{
    [Theory]
    [InlineData(true, MacroState.Succeeded)]
    [InlineData(false, MacroState.Failed)] // no status tree given: nothing is set and the step fails
    public void Play_AppliesTheStoredStatusTree_ThenWaitsForTheMetersAcknowledge(bool withStatus, MacroState expected)
    {
        var amp = new TestAmp(new TestModel());
        var dev = new TestLinker();
        dev.Link(amp);
        amp.Register(typeof(OtherReport), op => true);
        amp.CommandInvoked += (s, a) => { if (a.Command is GetMeters m) dev.Reply(amp, new OtherReport(), m); };
        var status = withStatus ? amp.GetStatusTree() : null;
        if (withStatus) status.Status.Registry["Gain"] = -6.0; // the preset's gain
        amp.Gain.EditableState = 3;
        var macro = new Macro(amp);
        macro.Import(new SetStatusMacroAction("P1", status, t => t is TestAmp));

        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (e.PropertyName == "OverallState" && macro.OverallState != MacroState.Running) done.Set(); };
        macro.Play();
        Assert.True(done.Wait(10000));

        Assert.Equal(expected, macro.OverallState);
        Assert.Equal(withStatus ? -6 : 3, amp.Gain.EditableState);
    }
}

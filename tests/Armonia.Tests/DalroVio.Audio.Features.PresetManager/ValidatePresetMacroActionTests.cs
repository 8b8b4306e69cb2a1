using Armonia.Tests.Entities;
using DalroVio.Audio.Features.PresetManager.Actions;
using DalroVio.Macroing;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class ValidatePresetMacroActionTests
{
    [Theory]
    [InlineData(0, false, MacroState.Succeeded)]
    [InlineData(8, false, MacroState.Failed)] // the device holds another gain than the uploaded preset
    [InlineData(0, true, MacroState.Succeeded)] // validates once the forced re-initialization has completed
    public void Play_PassesOnlyWhenEveryReportedComponentMatchesTheDevice(double deviceGain, bool forceUpdate, MacroState expected)
    {
        var amp = new TestAmp(new TestModel());
        var dev = new TestLinker();
        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 0 });
        dev.Reply(amp, new GainReport { Gain = deviceGain });
        var macro = new Macro(amp);
        amp.CommandInvoked += (s, a) => { if (a.Command is GetAll) Task.Run(() => dev.Reply(amp, new GainReport { Gain = deviceGain }, a.Command)); };
        macro.Import(new ValidatePresetMacroAction(forceUpdate));

        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (e.PropertyName == "OverallState" && macro.OverallState != MacroState.Running) done.Set(); };
        macro.Play();
        Assert.True(done.Wait(10000));

        Assert.Equal(expected, macro.OverallState);
    }
}

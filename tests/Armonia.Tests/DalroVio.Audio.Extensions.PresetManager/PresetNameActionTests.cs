using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Extensions.PresetManager.Actions;
using DalroVio.Entities;
using DalroVio.Macroing;
using Xunit;

namespace Armonia.Tests.PresetManagerExtension;

public class PresetNameActionTests
{
    private class NameReport : Operation { }

    [Theory]
    [InlineData(false)]
    [InlineData(true)] // an empty slot answers with a reject: the step still succeeds, marked Ignore
    public void Play_ReadsThePresetName_AndMarksARejectedSlotAsIgnore(bool rejected)
    {
        var amp = new TestAmp(new TestModel());
        amp.Register(typeof(NameReport), op => true);
        var dev = new TestLinker();
        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 0 });
        Operation reply = rejected ? new ReportReject("empty") : new NameReport();
        amp.CommandInvoked += (s, a) => { if (a.Command is SetName) dev.Reply(amp, reply, a.Command); };
        var macro = new Macro(amp);
        macro.Import(new GetPresetNameMacroAction(new SetName("slot 3"), MemoryTypeEnum.EEPROM, 2, t => t is TestAmp, null));

        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (e.PropertyName == "OverallState" && macro.OverallState != MacroState.Running) done.Set(); };
        macro.Play();
        Assert.True(done.Wait(10000));

        Assert.Equal(MacroState.Succeeded, macro.OverallState);
        Assert.Same(rejected ? GetPresetNameMacroAction.Ignore : reply, macro.GetCurrentResults().Last());
    }
}

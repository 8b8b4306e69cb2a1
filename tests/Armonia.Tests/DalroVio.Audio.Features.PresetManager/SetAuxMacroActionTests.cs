using Armonia.Tests.Entities;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Features.PresetManager.Actions;
using DalroVio.Entities;
using DalroVio.Macroing;
using Xunit;

namespace Armonia.Tests.PresetManager;

public class SetAuxMacroActionTests
{
    private class AuxCommand : Command<string> { public AuxCommand(string v) : base(v) { } }

    // An amplifier that turns a preset status into its aux command and sends it.
    private class AuxAmp : TestAmp, ISupportAuxPresetCommand
    {
        public bool Throws;
        public AuxAmp() : base(new TestModel()) { Register(typeof(OtherReport), op => true); }
        public Command GetAuxPresetCommand(AudioSystemStatusEntity status) => Throws ? throw new InvalidOperationException() : new AuxCommand(status.Name);
        public void InvokePresetAuxCommand(Command command) => InvokeCommand(command);
    }

    [Theory]
    [InlineData(false, MacroState.Succeeded)]
    [InlineData(true, MacroState.Failed)] // a failure while building the aux command fails the step
    public void Play_SendsThePresetAuxCommand_ThenWaitsForTheMetersAcknowledge(bool throws, MacroState expected)
    {
        var amp = new AuxAmp { Throws = throws };
        var dev = new TestLinker();
        dev.Link(amp);
        dev.Reply(amp, new GainReport { Gain = 0 });
        amp.CommandInvoked += (s, a) => { if (a.Command is GetMeters m) dev.Reply(amp, new OtherReport(), m); };
        var macro = new Macro(amp);
        macro.Import(new SetAuxMacroAction("P1", new AudioSystemStatusEntity { Name = "P1" }, t => t is AuxAmp));

        using var done = new ManualResetEventSlim();
        macro.PropertyChanged += (s, e) => { if (e.PropertyName == "OverallState" && macro.OverallState != MacroState.Running) done.Set(); };
        macro.Play();
        Assert.True(done.Wait(10000));

        Assert.Equal(expected, macro.OverallState);
        Assert.Equal(throws ? 0 : 1, dev.Sent.OfType<AuxCommand>().Count(c => c.Value == "P1"));
    }
}

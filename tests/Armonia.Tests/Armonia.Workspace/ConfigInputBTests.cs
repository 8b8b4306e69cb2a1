using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Armonia.Workspace.States.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config;
using Armonia.Workspace.ViewModels.RubberBand.Config.InputSub;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using DalroVio.Audio.Common.Extensions;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Components.Details;
using DalroVio.Utilities;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Globalization;
using Xunit;

namespace Armonia.Tests.Workspace;

[Collection("Caliburn IoC")]
public class ConfigInputBTests
{
    public ConfigInputBTests() => new PIoCServiceProvider(new[] { new TypeCatalog(typeof(Armonia.Tests.AudioCommonWindows.AoipPatchableTests.CultureHost)) });

    public class ModelProxy : DispatchProxy
    {
        protected override object Invoke(MethodInfo targetMethod, object[] args) => null;
    }

    // The device block above the groups and selectors supplies the ranges, as a device model does.
    private sealed class Block : BlockBase
    {
        public Block(string id, IComponentContainer parent) : base(id, parent) { }

        protected override IStateDetails<T> GetStateDetailsInternal<T>(Enum id) =>
            typeof(T) == typeof(double) ? (IStateDetails<T>)(object)new NumericalChangeableStateDetails(-40, -60, 0, 0.1, 1, UnitMeasure.Decibel)
            : typeof(T) == typeof(int) ? (IStateDetails<T>)(object)new StateDetails<int>(0) : base.GetStateDetailsInternal<T>(id);
    }

    // One input: its priority levels over as many source slots, level n on slot n.
    private sealed class Selector : BlockBase, ISourceSelector
    {
        public Selector(IComponentContainer parent, int channel, int levels) : base("sel" + channel, parent)
        {
            Priorities = Enumerable.Range(0, levels).Select(n => new PriorityBlock("p" + n, this)).ToArray();
            Sources = Enumerable.Range(0, levels).Select(n => new SourceBlock("s" + n, this, "none")).ToArray();
            for (var n = 0; n < levels; n++)
                Priorities[n].SourceIndex.EditableState = n;
            GlobalIndex = channel;
            UserThreshold = new Enable(this, new StateDetails<bool>(false), _ => { });
            DefaultPriority = new PriorityBlock("def", this).SourceIndex;
        }
        public readonly Enable UserThreshold;
        public ISignalSource ActiveSource => null;
        public IRemoteableComponent<bool> BackupStrategyEnable => null;
        public IRemoteableComponent<int> DefaultPriority { get; }
        public IRemoteableComponent<int> ManualSource => null;
        public IReadOnlyList<PriorityBlock> Priorities { get; }
        public IRemoteComponent<int> SelectedBackup => null;
        public IReadOnlyList<SourceBlock> Sources { get; }
    }

    private sealed class Amp : Entity, ISupportConfigInput
    {
        public readonly Selector[] Selectors;
        public readonly AnalogSourceGroup Analog;
        public readonly DigitalSourceGroup Dante;
        public readonly Enable Aux;

        private readonly bool m_dantePatch;

        public Amp(int levels = 2, bool dantePatch = false) : base(DispatchProxy.Create<IEntityModel, ModelProxy>(), null)
        {
            m_dantePatch = dantePatch;
            var device = new Block("device", null);
            Analog = new AnalogSourceGroup("analog", device, 2, 1, 0, 0);
            Dante = new DigitalSourceGroup("dante", device, 2, 1, 2, 0);
            Selectors = new[] { new Selector(device, 0, levels), new Selector(device, 1, levels) };
            Aux = new Enable(device, new StateDetails<bool>(false), _ => { });
            for (var channel = 0; channel < 2; channel++)
                Selectors[channel].Sources[0].Source.EditableState = Analog.Sources[channel];
        }
        public AuxInputInfos GetAuxInputInfos() => new AuxInputInfos { AuxInputEnable = new List<Enable> { Aux }, ImplementIAuxInput = true };
        public InputInfos GetInputsInfos(int globalIndex) =>
            new InputInfos(this, Id + "" + globalIndex, globalIndex) { CustomThresholdSignalDetectEnable = Selectors.Single(s => s.GlobalIndex == globalIndex).UserThreshold };
        public bool GetNoiseGateEnable() => false;
        public IEnumerable<ISignalSource> GetSignalSources() => Analog.Sources.Cast<ISignalSource>().Concat(Dante.Sources);
        public IEnumerable<ISourceSelector> GetSourceSelectors() => Selectors;
        public void SetNoiseGateEnable(bool value) { }
        public bool SupportsDantePatching() => m_dantePatch;
        public bool SupportsNewSourceSelection() => false; // the per-level source navigator is a WPF view model
        public bool SupportsNoiseGateEnable() => false;
    }

    // The input band edits the priorities of every selected input at once: a level whose inputs take
    // their own channel of one group shows the group's default, a default source chosen for a level
    // gives each input its own channel, levels swap on every input and the forced priority is shared.
    [Fact]
    public void SelectedInputs_ShareLevels_DefaultSources_AndForcedPriority()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var a = new Amp();
        var b = new Amp();
        ws.AmplifiersEntities.Add(a);
        ws.AmplifiersEntities.Add(b);
        var state = new ConfigInput(ws);
        ws.WorkspaceState = state;
        var input = Assert.IsType<Input>(state.RubberBand);
        var settings = Assert.IsType<ChannelSettings>(input.ActualViewModel);
        state.SelectRange(new object[] { a, b });

        var defaults = SourceChannelEntity.Instance;
        Assert.NotEqual(defaults.DefaultAnalog18SignalSource.Description, defaults.DefaultDante18SignalSource.Description);
        Assert.Equal(2, settings.Items.Count);
        Assert.Equal(defaults.DefaultAnalog18SignalSource.Description, settings.Items[0].Value);
        Assert.False(settings.Items[0].IsMismatch);

        // Default Dante on level 2 (as the level's source block hands it on): input n of each amplifier
        // takes Dante n of its own amplifier.
        settings.SelectSource(defaults.DefaultDante18SignalSource, settings.Items[1]);
        Assert.Same(a.Dante.Sources[1], a.Selectors[1].Sources[1].Source.EditableState);
        Assert.Same(b.Dante.Sources[0], b.Selectors[0].Sources[1].Source.EditableState);

        settings.RefreshItems();
        Assert.Equal(defaults.DefaultDante18SignalSource.Description, settings.Items[1].Value);
        settings.Items[1].MoveLeft();
        Assert.All(a.Selectors.Concat(b.Selectors), s => Assert.Equal((1, 0), (s.Priorities[0].SourceIndex.EditableState, s.Priorities[1].SourceIndex.EditableState)));
        Assert.Equal(defaults.DefaultDante18SignalSource.Description, settings.Items[0].Value);
        Assert.Equal(defaults.DefaultAnalog18SignalSource.Description, settings.Items[1].Value);

        b.Selectors[1].DefaultPriority.EditableState = 1;
        settings.RefreshItems();
        Assert.True(settings.DefaultPriorityMismatch);
        Assert.True(settings.OverallMismatch);
        settings.Items[1].IsForced = true;
        Assert.All(a.Selectors.Concat(b.Selectors), s => Assert.Equal(1, s.DefaultPriority.EditableState));
        Assert.False(settings.OverallMismatch);

        settings.ResetToDefault();
        Assert.All(a.Selectors.Concat(b.Selectors), s => Assert.Equal((0, 1, 0), (s.Priorities[0].SourceIndex.EditableState, s.Priorities[1].SourceIndex.EditableState, s.DefaultPriority.EditableState)));

        // The user threshold is on only where every input has it; switching it sets every input.
        a.Selectors[0].UserThreshold.EditableState = true;
        settings.RefreshItems();
        Assert.False(settings.SwitchUserThreshold);
        settings.SwitchUserThreshold = true;
        Assert.All(a.Selectors.Concat(b.Selectors), s => Assert.True(s.UserThreshold.EditableState));
        input.Dispose();
    }

    // Its other view sets the input gains by group on every selected amplifier: one row a group,
    // flagged while the amplifiers differ, one value for all once edited.
    [Fact]
    public void AmplifierSettings_SetOneGroupGainOnEverySelectedAmplifier()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var a = new Amp();
        var b = new Amp();
        ws.AmplifiersEntities.Add(a);
        ws.AmplifiersEntities.Add(b);
        var state = new ConfigInput(ws);
        ws.WorkspaceState = state;
        var input = Assert.IsType<Input>(state.RubberBand);
        input.ShowAmplifierSettings();
        var amplifiers = Assert.IsType<AmplifierSettings>(input.ActualViewModel);

        b.Analog.Gain.Gain.EditableState = -3;
        state.SelectRange(new object[] { a, b });
        Assert.Equal(2, amplifiers.Gains.Count);
        Assert.True(amplifiers.Gains[0].IsMismatch);
        Assert.False(amplifiers.Gains[1].IsMismatch);
        Assert.True(amplifiers.OverallMismatch);

        amplifiers.Gains[0].Value = -6;
        Assert.Equal((-6d, -6d), (a.Analog.Gain.Gain.EditableState, b.Analog.Gain.Gain.EditableState));
        Assert.False(amplifiers.OverallMismatch);
        input.Dispose();
    }

    // Pasting the first amplifier's aux input state while the amplifiers differ writes it to all.
    [Fact]
    public void AmplifierSettings_AuxInputSetWhileMismatched_ReachesEveryAmplifier()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var a = new Amp();
        var b = new Amp();
        ws.AmplifiersEntities.Add(a);
        ws.AmplifiersEntities.Add(b);
        var state = new ConfigInput(ws);
        ws.WorkspaceState = state;
        var input = Assert.IsType<Input>(state.RubberBand);
        input.ShowAmplifierSettings();
        var amplifiers = Assert.IsType<AmplifierSettings>(input.ActualViewModel);

        a.Aux.EditableState = true;
        state.SelectRange(new object[] { a, b });
        Assert.True(amplifiers.IsAuxInMismatch);

        amplifiers.ForceAuxIn = true; // what the paste of a copy from the first amplifier sets
        Assert.True(b.Aux.EditableState);
        Assert.False(amplifiers.IsAuxInMismatch);
        input.Dispose();
    }

    // Levels are edited by index, so inputs with different numbers of levels give no items; a default
    // network source patched from the list patches each input's own network channel and reports back.
    [Fact]
    public void ChannelSettings_RefuseMixedLevelCounts_AndPatchEachInputsOwnNetworkChannel()
    {
        var ws = new Armonia.Workspace.ViewModels.Workspace();
        var a = new Amp(2, dantePatch: true);
        var c = new Amp(3, dantePatch: true);
        ws.AmplifiersEntities.Add(a);
        ws.AmplifiersEntities.Add(c);
        var state = new ConfigInput(ws);
        ws.WorkspaceState = state;
        var settings = Assert.IsType<ChannelSettings>(((Input)state.RubberBand).ActualViewModel);

        state.SelectRange(new object[] { a, c });
        Assert.True(settings.SelectionMismatch);
        Assert.Empty(settings.Items);

        state.DeselectItem(c);
        Assert.False(settings.SelectionMismatch);
        Assert.Equal(2, settings.Items.Count);

        var dante = settings.AvailableSources.GetSourceWrappersRecursive().OfType<InputDanteSourceWrapper>()
            .Single(x => x.Source == SourceChannelEntity.Instance.DefaultDante18SignalSource);
        dante.Patch(new DalroVio.Wrapper.Audinate.Models.PatchingData("tx 1", "console"));
        Assert.All(a.Dante.Sources, s => Assert.Equal(("console", "tx 1"), (s.TappedDevice, s.TappedChannel)));
        Assert.Equal("console", dante.TappedDevice);
        Assert.Equal(DalroVio.Wrapper.Audinate.Enums.StatusSeverity.Ok, dante.GetErrorStatus(out _));
        state.RubberBand.Dispose();
    }
}

using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Interfaces;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// Input equalizer of an Adau module: gain, mute, phase reverse, delay and parametric filters of one
    /// input. It is the groupable item of the Adau entity: a group's mute and (for a group with an
    /// input equalizer) its gain merge into the input's own, so the DSP runs the grouped values.
    /// </summary>
    public sealed class AdauBasedInputEqualizer : AdauBasedEqualizer, IGroupable,
        DalroVio.Audio.Common.Interfaces.IProvideOverallMute, DalroVio.Entities.Interfaces.IProvideOverallMute,
        IProvideOverallGain, IProvideOverallDelay, IProvideOverallPolarity
    {
        private bool m_OverallGroupMute;
        private bool m_OverallInputMute;

        internal AdauBasedInputEqualizer(int index)
        {
            Index = index;
            IsReadable = true;
            Groups = new GroupCollection(this);
            Groups.CollectionChanged += OnGroupsCollectionChanged;
        }

        /// <summary>
        /// Index of the input in its module.
        /// </summary>
        public int Index { get; }

        public AdauBasedModule Module => ((IComponentContainer)this).Parent as AdauBasedModule;

        public AdauBasedInputEqualizerLayer Layer => (AdauBasedInputEqualizerLayer)Layers.First();

        public RemoteableMultiComponent.WithCommand<bool> Mute { get; private set; }

        public RemoteableComponent.WithCommand<bool> PhaseReverse { get; private set; }

        public IEditableComponent<double> ProvideGain => Gain;

        public IEditableComponent<double> ProvideDelay => Delay;

        public IEditableComponent<bool> Polarity => PhaseReverse;

        /// <summary>
        /// The one-based channel the device addresses the input by.
        /// </summary>
        private ChannelIdentifier ChannelId => (ChannelIdentifier)(byte)(Index + 1);

        protected override string GetEqualizerName() => "Input Eq";

        protected override string GetContainerName() => "Input" + base.GetContainerName() + " " + (Index + 1);

        protected override void Initialize()
        {
            base.Initialize();
            if (Module == null)
            {
                throw new InvalidOperationException("The AdauBasedInputEqualizer must be contained inside a AdauBasedModule");
            }

            // Inputs of the modules before this one come first (as the channels' global index).
            var device = Module.Device;
            GlobalIndex = device.Modules.Take(Module.Index).Sum(module => module.InputEqualizers.Count) + Index;
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            // Gain, phase reverse and mute share the DSP gain command. While muted only the settings
            // image takes a gain or phase change; the DSP keeps the muted state.
            Mute = new RemoteableMultiComponent.WithCommand<bool>(this, GetStateDetails<IStateDetails<bool>>(ChannelMuteStateDescriptor.Instance),
                (a, b) => a || b, null, value =>
                {
                    Module.InvokeUiDspSetCommands(
                        new SetInputMuteUiParameters((uint)Module.Index, ChannelId, value, Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputMute, Index)),
                        new SetInputGainDspParameters((uint)Module.Index, ChannelId, Gain.EditableState, PhaseReverse.EditableState, value, Module.DefinitionTableInfo));
                }, nameof(Mute));

            PhaseReverse = new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
            {
                Module.InvokeUiDspSetCommands(
                    new SetInputPhaseReverseUiParameters((uint)Module.Index, ChannelId, value, Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputPhaseReverse, Index)),
                    Mute.EditableState ? null : new SetInputGainDspParameters((uint)Module.Index, ChannelId, Gain.EditableState, value, false, Module.DefinitionTableInfo));
            }, nameof(PhaseReverse));

            Mute.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            PhaseReverse.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            Mute.PropertyChanged += OnMutePropertyChanged;
            PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
            {
                if (IsPhaseReverseContributeApplied)
                {
                    ((DalroVio.Audio.Common.Equalizers.PointGenerators.CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
                }
            });

            AddComponent(Mute);
            AddComponent(PhaseReverse);
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            Add(new AdauBasedInputEqualizerLayer());
        }

        private bool IsNotInitializing() => Module?.Device is { IsInitializing: false };

        protected override IEditableComponent<double> CreateGainComponent()
        {
            var gain = new RemoteableMultiComponent.WithCommand<double>(this, GetStateDetails<IStateDetails<double>>(InputEqualizerGainStateDescriptor.Instance),
                (a, b) => a + b, (a, b) => a - b, value =>
                {
                    Module.InvokeUiDspSetCommands(
                        new SetInputGainUiParameters((uint)Module.Index, ChannelId, value, Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputGain, Index)),
                        Mute.EditableState ? null : new SetInputGainDspParameters((uint)Module.Index, ChannelId, value, PhaseReverse.EditableState, false, Module.DefinitionTableInfo));
                }, nameof(Gain));
            gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            return gain;
        }

        /// <summary>
        /// The high DSP runs one delay block for both inputs, so a delay edit sends both inputs' delays.
        /// </summary>
        protected override IEditableComponent<double> CreateDelayComponent()
        {
            var delay = new RemoteableComponent.WithCommand<double>(this, GetStateDetails<NumericalChangeableStateDetails>(InputEqualizerDelayStateDescriptor.Instance), value =>
            {
                Module.GetHighDspDelayValues(Index, value, out var first, out var second);
                Module.InvokeUiDspSetCommands(
                    new SetInputDelayUiParameters((uint)Module.Index, ChannelId, value, Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.InputDelay, Index)),
                    new SetInputDelayDspParameters((uint)Module.Index, ChannelId, first, second, Module.Device.AdauDspType, Module.DefinitionTableInfo));
            }, nameof(Delay));
            delay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            return delay;
        }

        /// <summary>
        /// State details come from the device model, so the limits follow the device type.
        /// </summary>
        public override T GetStateDetails<T>(StateDescriptor descriptor)
            => ((IComponentAwareEntityModel)Module.Device.Model).GetStateDetails<T>(descriptor);

        protected override bool GetPhaseReverseStatus() => PhaseReverse.EditableState;

        /// <summary>
        /// Takes the input record of the settings image: as remote states while the device is linked,
        /// as the input's own (base) values otherwise.
        /// </summary>
        internal bool UpdateUiParameters(InputChannelParameters inCh)
        {
            var gain = (RemoteableMultiComponent<double>)Gain;
            var delay = (RemoteableComponent<double>)Delay;
            var linked = Module.Device.IsLinked && !Module.ModuleIsReconfiguring;

            if (linked)
            {
                gain.UpdateRemoteState(inCh.Gain);
                Mute.UpdateRemoteState(inCh.Mute);
                PhaseReverse.UpdateRemoteState(inCh.PhaseReverse);
                delay.UpdateRemoteState(inCh.Delay);
            }
            else
            {
                gain.BaseEditableState = inCh.Gain;
                Mute.BaseEditableState = inCh.Mute;
                PhaseReverse.EditableState = inCh.PhaseReverse;
                delay.EditableState = inCh.Delay;
            }

            foreach (var filter in Layer.Filters.OfType<ParametricFilter>())
            {
                var parameters = inCh.Filters.ElementAtOrDefault(filter.Id);
                if (parameters is null)
                {
                    continue;
                }

                if (linked)
                {
                    filter.Enable.UpdateRemoteState(parameters.IsEnabled);
                    filter.Type.UpdateRemoteState(parameters.Type);
                    filter.Frequency.UpdateRemoteState(parameters.Frequency);
                    filter.Q.UpdateRemoteState(parameters.Q);
                    filter.Slope.UpdateRemoteState(parameters.Slope);
                    filter.Gain.UpdateRemoteState(parameters.Gain);
                }
                else
                {
                    filter.Enable.EditableState = parameters.IsEnabled;
                    filter.Type.EditableState = parameters.Type;
                    filter.Frequency.EditableState = parameters.Frequency;
                    filter.Q.EditableState = parameters.Q;
                    filter.Slope.EditableState = parameters.Slope;
                    filter.Gain.EditableState = parameters.Gain;
                }
            }

            return true;
        }

        public override void DefaultUiParameters(bool resetToDefault)
        {
            base.DefaultUiParameters(resetToDefault);

            if (resetToDefault)
            {
                Mute.BaseEditableState = Mute.StateDetails.Default;
                PhaseReverse.EditableState = PhaseReverse.StateDetails.Default;
            }
        }

        #region Overall mute

        /// <summary>
        /// True when a group mutes the input.
        /// </summary>
        public bool OverallGroupMute
        {
            get => m_OverallGroupMute;
            private set
            {
                if (m_OverallGroupMute != value)
                {
                    m_OverallGroupMute = value;
                    OnPropertyChanged(nameof(OverallGroupMute));
                }
            }
        }

        /// <summary>
        /// True when the input is muted, by its own mute or a group's.
        /// </summary>
        public bool OverallInputMute
        {
            get => m_OverallInputMute;
            private set
            {
                if (m_OverallInputMute != value)
                {
                    m_OverallInputMute = value;
                    OnPropertyChanged(nameof(OverallInputMute));
                }
            }
        }

        public void UpdateOverallGroupMute()
        {
            OverallGroupMute = Mute.MergedEditableState;
            OverallInputMute = Mute.EditableState;
        }

        private void OnMutePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Mute.EditableState):
                case nameof(Mute.BaseEditableState):
                case nameof(Mute.MergedEditableState):
                    UpdateOverallGroupMute();
                    break;
            }
        }

        #endregion

        #region Overall gain, delay and polarity

        /// <summary>
        /// The gain the groups add to the input's own.
        /// </summary>
        public double OverallGroupGain => ((RemoteableMultiComponent<double>)Gain).MergedEditableState;

        /// <summary>
        /// Groups add no delay to an Adau input: its delay does not merge.
        /// </summary>
        public double OverallGroupDelay => 0.0;

        /// <summary>
        /// Groups do not reverse an Adau input's phase: its phase reverse does not merge.
        /// </summary>
        public bool OverallGroupPolarity => false;

        #endregion

        #region IGroupable

        public GroupCollection Groups { get; }

        /// <summary>
        /// Groups that control gain and mute (basic groups and the groups built on them).
        /// </summary>
        public bool CanBeGroupedBy(IGroup group) => group is IBasicGroup;

        public string AmplifierName => Module?.Device?.Name;

        public Guid AmplifierGuid => Module?.Device?.Id ?? Guid.Empty;

        /// <summary>
        /// Reset carries no item lists, so the removed groups could not be unmerged; it is rejected.
        /// </summary>
        private void OnGroupsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                throw new InvalidOperationException("Cannot handle a Reset event!");
            }

            if (e.OldItems != null)
            {
                foreach (IGroup group in e.OldItems)
                {
                    if (TryGetGroupComponents(group, out var groupMute, out var groupGain))
                    {
                        if (groupMute != null) Mute.Unmerge(groupMute);
                        if (groupGain != null) ((RemoteableMultiComponent<double>)Gain).Unmerge(groupGain);
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (IGroup group in e.NewItems)
                {
                    if (TryGetGroupComponents(group, out var groupMute, out var groupGain))
                    {
                        if (groupMute != null) Mute.Merge(groupMute);
                        if (groupGain != null) ((RemoteableMultiComponent<double>)Gain).Merge(groupGain);
                    }
                }
            }
        }

        /// <summary>
        /// The group's components that merge into this input's: its mute, and a gain of the input
        /// equalizer's kind (a group with an input equalizer). Only a group that is a component
        /// container has them.
        /// </summary>
        private bool TryGetGroupComponents(IGroup group, out IEditableComponent<bool> groupMute, out IEditableComponent<double> groupGain)
        {
            groupMute = null;
            groupGain = null;
            if (group is not IComponentContainer container)
            {
                return false;
            }

            groupMute = container.FindComponents<IEditableComponent<bool>>(c => c.StateDetails.Descriptor == Mute.StateDetails.Descriptor).FirstOrDefault();
            groupGain = container.FindComponents<IEditableComponent<double>>(c => c.StateDetails.Descriptor == Gain.StateDetails.Descriptor).FirstOrDefault();
            return true;
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using DalroVio.Audio.Common.DSP4;
using DalroVio.Audio.Common.DSP4.Commands.Group;
using DalroVio.Audio.Common.DSP4.Commands.Output.Channel;
using DalroVio.Audio.Common.DSP4.Commands.PreOutput.ParametricFilter;
using DalroVio.Audio.Common.DSP4.Operations.PreOutput;
using DalroVio.Audio.Common.Equalizers.Filters;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Groups;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.DSP4.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Grouping;
using DalroVio.Extensions;
using DalroVio.Mathematics;
using IComponent = DalroVio.Entities.Components.IComponent;

namespace DalroVio.Audio.Models.DSP4.PreOutputEqualizer
{
    /// <summary>
    /// The board's pre-output equalizer: one layer (a custom FIR and sixteen parametric filters)
    /// before the channel outputs, with its gain, delay, mute and polarity, and the mute and
    /// output attenuation of the basic groups the board belongs to (GroupMute, OutputAttenuation,
    /// GroupsOutputAttenuation). Every edit is sent to the board's current preset.
    /// </summary>
    public sealed class DSP4PreOutputEqualizer : Equalizer, IProvideCustomFirLibrary
    {
        private const bool RESET_DEADLINE = false;
        private static readonly TimeSpan m_InvokeDelay = TimeSpan.FromMilliseconds(250);

        private readonly List<CustomFIRWrapper> m_CustomFIRWrappers = new List<CustomFIRWrapper>();

        internal DSP4PreOutputEqualizer()
        {
        }

        #region Properties

        protected override string GetEqualizerName() => "Pre Output Eq";

        protected override string GetContainerName() => "PreOutput" + base.GetContainerName();

        /// <summary>
        /// The board owning this equalizer.
        /// </summary>
        public DSP4 DSP4Board => (DSP4)((IComponentContainer)this).Parent;

        /// <summary>
        /// The equalizer's only layer.
        /// </summary>
        public DSP4PreOutputEqualizerLayer Layer => (DSP4PreOutputEqualizerLayer)Layers.First();

        public new RemoteableComponent.WithCommand<double> Gain => (RemoteableComponent.WithCommand<double>)base.Gain;

        public new RemoteableComponent.WithCommand<double> Delay => (RemoteableComponent.WithCommand<double>)base.Delay;

        public RemoteableComponent.WithCommand<bool> Mute { get; private set; }

        public new RemoteableComponent.WithCommand<bool> PhaseReverse { get; private set; }

        /// <summary>
        /// On while any basic group the board is assigned to is muted.
        /// </summary>
        public EditableComponent<bool> GroupMute { get; private set; }

        /// <summary>
        /// The output attenuation of the last basic group that changed it.
        /// </summary>
        public EditableComponent<double> OutputAttenuation { get; private set; }

        /// <summary>
        /// The sum of the output attenuations of the basic groups the board is assigned to.
        /// </summary>
        public double GroupsOutputAttenuation
        {
            get
            {
                double attenuation = 0;

                if (DSP4Board != null)
                {
                    foreach (KeyValuePair<IGroup, ushort> kv in DSP4Board.GroupsAssociationTable)
                    {
                        if (kv.Key is IBasicGroup group && group.ProvideGain != null)
                        {
                            attenuation += group.ProvideGain.EditableState;
                        }
                    }
                }

                return attenuation;
            }
        }

        #endregion

        private bool IsNotInitializing() => !DSP4Board.IsInitializing;

        protected override void Initialize()
        {
            // Gain, mute and the filters read the board's model, so the parent must be a DSP4.
            if (!(((IComponentContainer)this).Parent is DSP4))
            {
                throw new InvalidOperationException("A DSP4PreOutputEqualizer can be defined only inside a DSP4");
            }

            base.Initialize();
        }

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            var board = DSP4Board;

            Mute = new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<BooleanStateDetails>(OutputEqualizerMuteStateDescriptor.Instance), value =>
            {
                // Mute and polarity travel in one command.
                board.InvokeCommand(new SetPreOutEqMuteAndPolarity(PresetNumberEnum.Current, value, PhaseReverse.EditableState), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "mute");
            Mute.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            PhaseReverse = new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
            {
                board.InvokeCommand(new SetPreOutEqMuteAndPolarity(PresetNumberEnum.Current, Mute.EditableState, value), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "polarity");
            PhaseReverse.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
            {
                if (IsPhaseReverseContributeApplied)
                {
                    ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = this.CreatePhaseModifierFunction();
                }
            });

            GroupMute = new EditableComponent<bool>(this, GetStateDetails<BooleanStateDetails>(OutputEqualizerMuteStateDescriptor.Instance));
            OutputAttenuation = new EditableComponent<double>(this, GetStateDetails<IStateDetails<double>>(OutputAttenuationStateDescriptor.Instance));

            AddComponent(Mute);
            AddComponent(PhaseReverse);
            AddComponent(GroupMute);
            AddComponent(OutputAttenuation);
        }

        protected override IEditableComponent<double> CreateGainComponent()
        {
            var gain = new RemoteableComponent.WithCommand<double>(this, GetStateDetails<NumericalChangeableStateDetails>(PreOutputEqualizerStateDescriptor.Instance), value =>
            {
                // The device gain is linear; the component is in dB.
                DSP4Board.InvokeCommand(new SetPreOutEqGain(PresetNumberEnum.Current, ConversionHelper.DbToLinear(value)), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "gain");
            gain.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            return gain;
        }

        protected override IEditableComponent<double> CreateDelayComponent()
        {
            var delay = new RemoteableComponent.WithCommand<double>(this, GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerDelayStateDescriptor.Instance), value =>
            {
                DSP4Board.InvokeCommand(new SetPreOutEqDelay(PresetNumberEnum.Current, value), m_InvokeDelay, RESET_DEADLINE);
            }, IsNotInitializing, "delay");
            delay.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            return delay;
        }

        protected override void InitializeChildren()
        {
            base.InitializeChildren();
            Add(new DSP4PreOutputEqualizerLayer());
        }

        protected override bool GetPhaseReverseStatus() => PhaseReverse.EditableState;

        public override T GetStateDetails<T>(StateDescriptor descriptor) => ((IComponentAwareEntityModel)DSP4Board.Model).GetStateDetails<T>(descriptor);

        #region Groups

        /// <summary>
        /// Dispatches the GroupsOutputAttenuation change.
        /// </summary>
        public void RefreshGroupsOutputAttenuation()
        {
            OnPropertyChanged(nameof(GroupsOutputAttenuation));
        }

        /// <summary>
        /// A basic group's mute changed: its slot is sent the new mute, and the board's group mute
        /// follows whether any of its groups is muted.
        /// </summary>
        public void OnGroupMutePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals("EditableState"))
            {
                return;
            }

            var mute = ((IEditableComponent<bool>)sender).EditableState;
            var board = DSP4Board;

            foreach (KeyValuePair<IGroup, ushort> kv in board.GroupsAssociationTable)
            {
                if (kv.Key is IBasicGroup group && ReferenceEquals(group.Mute, sender))
                {
                    board.InvokeCommand(new SetGroupMute(mute, kv.Value));
                }
            }

            GroupMute.EditableState = board.GroupsAssociationTable.Keys.OfType<IBasicGroup>().Any(g => g.Mute.EditableState);
        }

        /// <summary>
        /// A basic group's output attenuation changed: its slot is sent the new gain (advanced
        /// groups carry their gain in the input equalizer, so theirs stays 0 here).
        /// </summary>
        public void OnGroupOutputAttenuationPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!e.PropertyName.Equals("EditableState"))
            {
                return;
            }

            var value = ((IEditableComponent<double>)sender).EditableState;
            var board = DSP4Board;

            foreach (KeyValuePair<IGroup, ushort> kv in board.GroupsAssociationTable)
            {
                if (kv.Key is IBasicGroup group && ReferenceEquals(group.ProvideGain, sender))
                {
                    board.InvokeCommand(new SetGain1Group(kv.Key is IAdvancedGroup ? 0 : value, kv.Value));
                }
            }

            OutputAttenuation.EditableState = value;
            RefreshGroupsOutputAttenuation();
        }

        #endregion

        #region Device

        /// <summary>
        /// The commands that write the whole pre-output equalizer to the board: gain, delay, mute
        /// and polarity, the custom FIR (enable and taps) and the sixteen parametric filters.
        /// </summary>
        public IEnumerable<Command> _GetRealignSubCommands()
        {
            yield return new SetPreOutEqGain(PresetNumberEnum.Current, ConversionHelper.DbToLinear(Gain.EditableState));
            yield return new SetPreOutEqDelay(PresetNumberEnum.Current, Delay.EditableState);
            yield return new SetPreOutEqMuteAndPolarity(PresetNumberEnum.Current, Mute.EditableState, PhaseReverse.EditableState);

            var customFir = Layer.CustomFIR;
            yield return new SetPreOutEqCustomFilter(customFir.Enable.EditableState, customFir.Taps.EditableState.AsArray());

            foreach (PreOutputParametricFilter filter in Layer.ParametricFilters)
            {
                yield return new SetPreOutputParametricFilter((byte)filter.Id, filter.Frequency.EditableState, filter.Gain.EditableState, filter.Q.EditableState, filter.Slope.EditableState, filter.Type.EditableState, filter.Enable.EditableState);
            }
        }

        /// <summary>
        /// Takes the parametric filters the board reports, one array entry a filter in layer order.
        /// </summary>
        public bool UpdateParametricFilters(UpdatePreOutputParametricFilters op)
        {
            var index = 0;

            foreach (PreOutputParametricFilter item in Layer.ParametricFilters)
            {
                item.Type.UpdateRemoteState(op.Type[index]);
                item.Enable.UpdateRemoteState(op.IsEnabled[index]);
                item.Frequency.UpdateRemoteState(op.Frequency[index]);
                item.Gain.UpdateRemoteState(op.Gain[index]);
                item.Q.UpdateRemoteState(op.Q[index]);
                item.Slope.UpdateRemoteState(op.Slope[index]);

                ++index;
            }

            return true;
        }

        /// <summary>
        /// Invalidates the remote state of its components and filters.
        /// </summary>
        public void _OnLinkDown()
        {
            Gain.InvalidateRemoteState();
            Delay.InvalidateRemoteState();
            Mute.InvalidateRemoteState();
            PhaseReverse.InvalidateRemoteState();
            Layer._OnLinkDown();
        }

        #endregion

        #region IProvideCustomFirLibrary

        public IEnumerable<CustomFIRWrapper> GetCustomFIRWrappersLibrary() => m_CustomFIRWrappers.AsReadOnly();

        public bool AddCustomFIRWrapperToLibrary(CustomFIRWrapper wrapper)
        {
            if (m_CustomFIRWrappers.Contains(wrapper))
            {
                return false;
            }

            m_CustomFIRWrappers.Add(wrapper);
            return true;
        }

        public bool RemoveCustomFIRWrapperFromLibrary(CustomFIRWrapper wrapper) => m_CustomFIRWrappers.Remove(wrapper);

        public void ClearCustomFIRWrapperLibrary() => m_CustomFIRWrappers.Clear();

        #endregion

        #region Status

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            var status = base.GetStatus(operation);
            status.Registry["Mute"] = Mute.EditableState;
            status.Registry["PhaseReverse"] = PhaseReverse.EditableState;
            status.Registry["CustomFIRWrappers"] = m_CustomFIRWrappers.Select(x => x.GetStatus(0)).ToArray();
            return status;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            if (status.Registry.TryGetValue("Mute", out var mute) && mute is bool muted)
            {
                Mute.EditableState = muted;
            }

            if (status.Registry.TryGetValue("PhaseReverse", out var polarity) && polarity is bool reversed)
            {
                PhaseReverse.EditableState = reversed;
            }

            m_CustomFIRWrappers.Clear();
            if (status.Registry.TryGetValue("CustomFIRWrappers", out var wrappers) && wrappers is IEnumerable<BaseStatus> array)
            {
                foreach (var item in array)
                {
                    AddCustomFIRWrapperToLibrary(new CustomFIRWrapper(item));
                }
            }
        }

        #endregion
    }
}

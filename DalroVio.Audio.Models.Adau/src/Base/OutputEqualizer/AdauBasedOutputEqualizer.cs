/*
 * Models the output equalizer of one channel on an ADAU-based module. It holds gain (attenuation),
 * delay, mute and phase-reverse components and mirrors them to the device. When one of these
 * changes, it sends a UI parameter command through Channel.Module.InvokeUiDspSetCommands, paired
 * with an optional DSP command. The DSP gain command carries gain, phase reverse and mute
 * together, so editing any of the three rebuilds it from the current states of all three. Device
 * values come back through UpdateUiParameters, are saved and restored through GetStatus and
 * SetStatus, and are replayed by _GetRealignSubCommands. The single layer created in
 * InitializeChildren holds the filters and receives the same link-down and parameter updates.
 */
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Equalizers;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Entities.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Adau.Base.OutputEqualizer
{
    public sealed class AdauBasedOutputEqualizer : AdauBasedEqualizer
    {
        public AdauBasedChannel Channel => Parent;

        /// <summary>
        /// Hides the base PhaseReverse with a command-backed component; it is assigned in
        /// InitializeComponents, so it is null before that runs.
        /// </summary>
        public new RemoteableComponent.WithCommand<bool> PhaseReverse { get; private set; } 
        
        /// <summary>
        /// Relies on InitializeChildren adding exactly this layer type first; the cast throws if
        /// another layer type comes first, and First throws if there are no layers.
        /// </summary>
        public AdauBasedOutputEqualizerLayer Layer => (AdauBasedOutputEqualizerLayer) Layers.First();
        
        public new RemoteableComponent<bool> Mute { get; private set; }

        internal AdauBasedOutputEqualizer()
        {
            IsReadable = true;
        }

        protected override string GetEqualizerName() => "Output Eq";

        /// <summary>
        /// Prefixes the base container name, so a base name of "X" becomes "OutputX".
        /// </summary>
        protected override string GetContainerName() => "Output" + base.GetContainerName();

        protected sealed override void Initialize()
        {
            base.Initialize();
            // Runs after base initialization and throws unless the parent is a channel, since
            // every command below reads Channel.Module and Channel.Index.
            if (!(Parent is AdauBasedChannel))
            {
                throw new InvalidOperationException("The AdauBasedOutputEqualizer must be contained inside a AdauBasedChannel");
            }
        }
        protected sealed override void InitializeComponents()
        {
			base.InitializeComponents();
            
            // Phase reverse is sent only when a gain block exists. While muted, only the UI value
            // is sent and the DSP gain command is left null; the stored phase reaches the DSP
            // later, when Mute's command rebuilds the gain word from PhaseReverse.EditableState.
            PhaseReverse = new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<BooleanStateDetails>(PhaseReverseStateDescriptor.Instance), value =>
            {
                if (Gain.Exist)
                {
                    SetOutputGainDspParameters? dspParameters = null;

                    // Mute is assigned further down, but this closure only runs after
                    // InitializeComponents has finished, so Mute is set by then.
                    if (!Mute.EditableState)
                    {
                        // The channel identifier is one-based: Channel.Index 0 becomes channel 1.
                        dspParameters = new SetOutputGainDspParameters(
                            (uint)Channel.Module.Index,
                            (ChannelIdentifier)(byte)(Channel.Index + 1),
                            Gain.EditableState,
                            value, Mute.EditableState,
                            Channel.Module.DefinitionTableInfo);
                    }

                    Channel.Module.InvokeUiDspSetCommands(
                        new SetOutputPhaseReverseUiParameters(
                            (uint)Channel.Module.Index,
                            (ChannelIdentifier)(byte)(Channel.Index + 1), value,
                            Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutPhaseReverse, Channel.Index)),
                        dspParameters
                    );
                }
            });

            // Unlike gain and phase, mute always sends the DSP gain command, with the current gain
            // and phase. Unmuting therefore restores gain and phase values that were edited while
            // muted.
            Mute = new RemoteableComponent.WithCommand<bool>(this, GetStateDetails<StateDetails<bool>>(ChannelMuteStateDescriptor.Instance), value =>
            {
                Channel.Module.InvokeUiDspSetCommands(
                    new SetOutputMuteUiParameters(
                        (uint)Channel.Module.Index,
                        (ChannelIdentifier)(byte)(Channel.Index + 1), value,
                        Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutMute, Channel.Index)),
                        
                    new SetOutputGainDspParameters(
                        (uint)Channel.Module.Index,
                        (ChannelIdentifier)(byte)(Channel.Index + 1),
                        Gain.EditableState, PhaseReverse.EditableState,
                        value, Channel.Module.DefinitionTableInfo)
                    );
            });

            // IsNotInitializing is the condition for synchronizing on editable-state changes, so
            // values set while the device initializes are not sent as commands.
            PhaseReverse.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            Mute.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            // When phase reverse contributes to the response, replaces the phase generator's
            // modifier so the computed phase response follows the new state.
            PhaseReverse.ExecuteOnEditableStateChanged((s, e) =>
                {
                    if (IsPhaseReverseContributeApplied)
                        ((CompositePointGenerator)FrequencyResponseGenerator.Phase).ModifierFunction = CreatePhaseModifierFunction();
                });

            AddComponent(Mute);
            AddComponent(PhaseReverse);
        }

        /// <summary>
        /// Walks from the layer's equalizer to the device; any null link, or an equalizer of
        /// another type, makes the pattern fail and returns false. For example, a missing Device
        /// gives false.
        /// </summary>
        bool IsNotInitializing()  => (Layer.Equalizer as AdauBasedOutputEqualizer)?.Channel?.Module?.Device is { IsInitializing: false };

        protected sealed override IEditableComponent<double> CreateGainComponent()
        {
            // The gain component is described by the output attenuation descriptor and calls
            // OnGainValueChanged on each synchronized change.
            var gainComponent = new RemoteableComponent.WithCommand<double>(this, GetStateDetails<NumericalChangeableStateDetails>(OutputAttenuationStateDescriptor.Instance), OnGainValueChanged);
            
            gainComponent.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);
            
            return gainComponent;
        }

        /// <summary>
        /// Follows the same rule as phase reverse: while muted, only the UI attenuation is sent.
        /// The new gain reaches the DSP when Mute's command runs on unmute.
        /// </summary>
        void OnGainValueChanged(double value)
        {
            SetOutputGainDspParameters? dspParameters = null;

            if (!Mute.EditableState)
            {
                // Inside this branch Mute.EditableState is always false.
                dspParameters = new SetOutputGainDspParameters(
                    (uint)Channel.Module.Index,
                    (ChannelIdentifier)(byte)(Channel.Index + 1),
                    value, PhaseReverse.EditableState,
                    Mute.EditableState,
                    Channel.Module.DefinitionTableInfo);
            }

            Channel.Module.InvokeUiDspSetCommands(
                new SetOutputGainUiParameters(
                (uint)Channel.Module.Index,
                (ChannelIdentifier)(byte)(Channel.Index + 1),
                value, Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutAttenuation, Channel.Index)),
                dspParameters);
        }

        protected sealed override IEditableComponent<double> CreateDelayComponent()
        {
            // The DSP delay command also takes the device's AdauDspType, which the gain commands
            // do not.
            var delayCommnad = new RemoteableComponent.WithCommand<double>(this, GetStateDetails<NumericalChangeableStateDetails>(OutputEqualizerDelayStateDescriptor.Instance), value =>
            {
                Channel.Module.InvokeUiDspSetCommands(
                    new SetOutputDelayUiParameters(
                        (uint)Channel.Module.Index,
                        (ChannelIdentifier)(byte)(Channel.Index + 1), value, Channel.Module.UiParameters.GetUiAreaOffset(ProcessingBlocks.OutEqDelay, Channel.Index)),
                    new SetOutputDelayDspParameters(
                        (uint)Channel.Module.Index,
                        (ChannelIdentifier)(byte)(Channel.Index + 1), value, Channel.Module.Device.AdauDspType, Channel.Module.DefinitionTableInfo));
            });
            
            delayCommnad.RequestSynchronizeOnEditableStateChanging(IsNotInitializing);

            return delayCommnad;
        }

        protected sealed override void InitializeChildren()
        {
            base.InitializeChildren();

            // This is the layer that the Layer property casts to; adding another layer before it
            // would break that cast.
            var eqLayer = new AdauBasedOutputEqualizerLayer();
            
            Add(eqLayer);
        }

        /// <summary>
        /// Marks the remote state of all four components invalid and then forwards to the layer.
        /// The casts hold because the sealed Create* methods build
        /// RemoteableComponent.WithCommand&lt;double&gt; instances.
        /// </summary>
        internal void _OnLinkDown()
        {
            ((RemoteableComponent<double>)Delay).InvalidateRemoteState();
            ((RemoteableComponent<double>)Gain).InvalidateRemoteState();
            PhaseReverse.InvalidateRemoteState();
            Mute.InvalidateRemoteState();

            Layer._OnLinkDown();
        }
        public override T GetStateDetails<T>(StateDescriptor descriptor)
        {
            // Details come from the device model rather than from this object.
            // InitializeComponents calls this, so the parent chain up to Device must already exist
            // at that point.
            return ((IComponentAwareEntityModel)Channel.Module.Device.Model).GetStateDetails<T>(descriptor);
        }

        public override BaseStatus GetStatus(StatusOperation operation)
        {
            BaseStatus registry = base.GetStatus(operation);

            if (operation == StatusOperation.Save)
            {
                // The nameof keys "PhaseReverse" and "Mute" are the ones SetStatus reads back.
                registry.Registry[nameof(PhaseReverse)] = PhaseReverse.EditableState;
                registry.Registry[nameof(Mute)] = Mute.EditableState;
            }

            return registry;
        }

        public override void SetStatus(BaseStatus status, StatusOperation operation)
        {
            base.SetStatus(status, operation);

            // The extra keys are restored only for Save operations whose registry has Family
            // "Adau" and an integer Version.
            if (operation == StatusOperation.Save
                && status.Registry.TryGetValue("Family", out object family) && family is string && family.Equals("Adau")
                && status.Registry.TryGetValue("Version", out object version) && version is int)
            {
                // A version 1 nested "OutEq" status is applied only when its saved filter count
                // matches the current number of parametric filters. For example, 8 saved against
                // 10 present skips it.
                if ((int)version == 1 && status.Registry.TryGetValue("OutEqFilters", out object filters) && filters is int
                    && (int)filters == Layer.Filters.OfType<ParametricFilter>().Count()
                    && status.Registry.TryGetValue("OutEq", out object index) && index is BaseStatus baseStatus)
                {
                    base.SetStatus(baseStatus, operation);
                }

                // Phase and mute are restored for any Adau version, and only when their values are
                // booleans.
                if (status.Registry.TryGetValue(nameof(PhaseReverse), out object phase) && phase is bool boolPhase)
                {
                    PhaseReverse.EditableState = boolPhase;
                }

                if (status.Registry.TryGetValue(nameof(Mute), out object mute) && mute is bool boolMute)
                {
                    Mute.EditableState = boolMute;
                }
            }
        }

        protected override bool GetPhaseReverseStatus() => PhaseReverse.EditableState;

        internal bool UpdateUiParameters(OutputChannelParameters chanParam)
        {
            // While the device is linked and the module is not reconfiguring, incoming values
            // become remote state; otherwise they overwrite the editable state directly.
            if (Channel.Module.Device.IsLinked && !Channel.Module.ModuleIsReconfiguring)
            {
                ((RemoteableComponent<double>)Delay).UpdateRemoteState(chanParam.Delay);

                Mute.UpdateRemoteState(chanParam.Mute);

                ((RemoteableComponent<double>)Gain).UpdateRemoteState(chanParam.Gain);

                // Phase is taken only when a gain block exists, which matches the condition in
                // PhaseReverse's command.
                if (Gain.Exist)
                {
                    PhaseReverse.UpdateRemoteState(chanParam.PhaseReverse);
                }
            }
            else
            {
                ((RemoteableComponent<double>)Delay).EditableState = chanParam.Delay;

                Mute.EditableState = chanParam.Mute;

                ((RemoteableComponent<double>)Gain).EditableState = chanParam.Gain;

                if (Gain.Exist)
                {
                    PhaseReverse.EditableState = chanParam.PhaseReverse;
                }
            }
            
            // The layer is updated in both branches; the method always returns true.
            Layer.UpdateUiParameters(chanParam);

            return true;
        }

        public override void DefaultUiParameters(bool resetToDefault)
        {
            base.DefaultUiParameters(resetToDefault);

            // Mute and phase return to their descriptor defaults only when resetToDefault is true.
            if (resetToDefault)
            {
                Mute.EditableState = Mute.StateDetails.Default;
                PhaseReverse.EditableState = PhaseReverse.StateDetails.Default;
            }
        }

        /// <summary>
        /// This is a lazy iterator, so states are read when the caller enumerates it, not when it
        /// is called. It yields gain (with phase and mute) if gain exists, then delay if it exists,
        /// then parametric filter commands, then crossover filter commands.
        /// </summary>
        public IEnumerable<Command> _GetRealignSubCommands()
        {
            if (Gain.Exist)
            {
                yield return new SetOutputGainDspParameters(
                    (uint)Channel.Module.Index,
                    (ChannelIdentifier)(byte)(Channel.Index + 1),
                    Gain.EditableState,
                    PhaseReverse.EditableState, Mute.EditableState,
                    Channel.Module.DefinitionTableInfo);
            }

            if (Delay.Exist)
            {
                yield return new SetOutputDelayDspParameters(
                        (uint)Channel.Module.Index,
                        (ChannelIdentifier)(byte)(Channel.Index + 1),
                        Delay.EditableState, Channel.Module.Device.AdauDspType,
                        Channel.Module.DefinitionTableInfo);
            }

            foreach (ParametricFilter parFilter in Layer.Filters.OfType<ParametricFilter>())
            {
                foreach (Command command in parFilter._GetRealignSubCommands())
                    yield return command;
            }

            foreach (CrossoverFilter crossFilter in Layer.Filters.OfType<CrossoverFilter>())
            {
                foreach (Command command in crossFilter._GetRealignSubCommands())
                    yield return command;
            }
        }
    }
}

using System.Collections.Generic;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Adau.Commands.UI;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.DigiModDspL;
using DalroVio.Audio.Models.Adau.Ipal;
using DalroVio.Audio.Models.Adau.LiteMod;
using DalroVio.Audio.Models.Adau.MDrive;
using DalroVio.Audio.Models.Adau.MiniMod;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// RMS (power) limiter of an Adau channel. With frequency shaping (its own equalizer) the device
    /// runs it as the frequency-dependent limiter, otherwise as the plain RMS limiter.
    /// </summary>
    public sealed class RMSLimiter : Limiter
    {
        internal RMSLimiter()
            : base()
        {
        }

        public RemoteableComponent.WithCommand<double> AttackTime { get; private set; }

        /// <summary>
        /// The shaping filters of the frequency-dependent limiter.
        /// </summary>
        public AdauBasedFreqShapeEqualizer FrequencyShaping { get; private set; }

        private IComponentAwareEntityModel Model => (IComponentAwareEntityModel)Channel.Module.Device.Model;

        protected override void InitializeComponents()
        {
            base.InitializeComponents();

            AttackTime = new RemoteableComponent.WithCommand<double>(this,
                Model.GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterAttackTimeStateDescriptor.Instance),
                value => InvokeCommand(Enable.EditableState, Threshold.EditableState, value, HoldTime.EditableState, ReleaseTime.EditableState),
                nameof(AttackTime));
            AttackTime.Exist = Exist;
            AddComponent(AttackTime);

            FrequencyShaping = new AdauBasedFreqShapeEqualizer();
            FrequencyShaping.Initialize(this);
            AddChild(FrequencyShaping);
        }

        protected override IEnumerable<IComponent> GetLimiterComponents()
        {
            foreach (var component in base.GetLimiterComponents())
            {
                yield return component;
            }

            if (AttackTime != null) yield return AttackTime;
        }

        protected override BooleanStateDetails GetEnableStateDetails()
            => Model.GetStateDetails<BooleanStateDetails>(PowerLimiterEnableStateDescriptor.Instance);

        /// <summary>
        /// A bridged module limits the power of both channels together, so it takes the model's
        /// bridge threshold range.
        /// </summary>
        protected override NumericalChangeableStateDetails GetThresholdStateDetails()
            => Channel.Module.Architecture == AdauBasedConfig.BridgedAmplifier
                   ? Model.GetStateDetails<NumericalChangeableStateDetails>(RMSLimiterBridgeThresholdStateDescriptor.Instance)
                   : Model.GetStateDetails<NumericalChangeableStateDetails>(RMSLimiterThresholdStateDescriptor.Instance);

        protected override NumericalChangeableStateDetails GetHoldTimeStateDetails()
            => Model.GetStateDetails<NumericalChangeableStateDetails>(PeakLimiterHoldTimeStateDescriptor.Instance);

        protected override NumericalChangeableStateDetails GetReleaseTimeStateDetails()
            => Model.GetStateDetails<NumericalChangeableStateDetails>(PowerLimiterDecayTimeStateDescriptor.Instance);

        protected override string GetContainerName() => "RMS limiter";

        protected override string GetContainerDescription() => "The state of the RMS limiter";

        /// <summary>
        /// The settings the device gets for the plain RMS limiter: on the models whose DSP keeps its
        /// limiter running (as PeakLimiter.GetSettings does for the peak limiter), a disabled limiter is
        /// sent enabled at the top of its threshold range, so it never limits below it.
        /// </summary>
        public static void GetSettings(AdauBasedConfig architecture, ChannelIdentifier channel, bool enable, double threshold,
            NumericalChangeableStateDetails stateDetails, IEntityModel model, out bool resultingEnable, out double resultingThreshold)
        {
            resultingEnable = enable;
            resultingThreshold = threshold;

            if (!enable && (model is BaseLiteModModel || model is BaseDigiModDspLModel ||
                            model is BaseMiniModModel || model is BaseMDriveModel || model is BaseIpalModel))
            {
                resultingEnable = true;
                resultingThreshold = stateDetails.Maximum;
            }
        }

        private void InvokeCommand(bool enable, double threshold, double attackTime, double holdTime, double releaseTime)
        {
            if (!Exist)
            {
                return;
            }

            var module = Channel.Module;
            var channel = (ChannelIdentifier)(byte)(Channel.Index + 1);
            var powerModule = ((AdauBasedModel)module.Device.Model).PowerModule;

            if (FrequencyShaping.Exist)
            {
                module.InvokeUiDspSetCommands(
                    new SetFdLimiterUiParameters((uint)module.Index, channel, enable, threshold, attackTime, holdTime, releaseTime,
                        module.UiParameters.GetUiAreaOffset(ProcessingBlocks.FdLimiter, Channel.Index, -1, false)),
                    new SetFdLimiterDspParameters(module.Architecture, (uint)module.Index, channel, module.Device.AdauDspType, powerModule,
                        enable, threshold, attackTime, holdTime, releaseTime, module.DefinitionTableInfo), false);
                return;
            }

            GetSettings(module.Architecture, channel, enable, threshold, Threshold.StateDetails, module.Device.Model,
                out var resultingEnable, out var resultingThreshold);

            module.InvokeUiDspSetCommands(
                new SetRmsLimiterUiParameters((uint)module.Index, channel, enable, threshold, attackTime, holdTime, releaseTime,
                    module.UiParameters.GetUiAreaOffset(ProcessingBlocks.RmsLimiter, Channel.Index, -1, false)),
                new SetRmsLimiterDspParameters(module.Architecture, (uint)module.Index, channel, module.Device.AdauDspType, powerModule,
                    resultingEnable, resultingThreshold, attackTime, holdTime, releaseTime, module.DefinitionTableInfo), false);
        }

        protected override void OnResynchronizeEnable(bool value)
            => InvokeCommand(value, Threshold.EditableState, AttackTime.EditableState, HoldTime.EditableState, ReleaseTime.EditableState);

        protected override void OnResynchronizeThreshold(double value)
            => InvokeCommand(Enable.EditableState, value, AttackTime.EditableState, HoldTime.EditableState, ReleaseTime.EditableState);

        protected override void OnResynchronizeHoldTime(double value)
            => InvokeCommand(Enable.EditableState, Threshold.EditableState, AttackTime.EditableState, value, ReleaseTime.EditableState);

        protected override void OnResynchronizeReleaseTime(double value)
            => InvokeCommand(Enable.EditableState, Threshold.EditableState, AttackTime.EditableState, HoldTime.EditableState, value);

        /// <summary>
        /// Takes the limiter values of the settings image: as remote states while the device is linked,
        /// as editable states otherwise (as PeakLimiter.UpdateUiParameters).
        /// </summary>
        internal bool UpdateUiParameters(FdLimiterParameters limiterParam)
        {
            if (Channel.Module.Device.IsLinked && !Channel.Module.ModuleIsReconfiguring)
            {
                Enable.UpdateRemoteState(limiterParam.IsEnabled);
                Threshold.UpdateRemoteState(limiterParam.Threshold);
                AttackTime.UpdateRemoteState(limiterParam.AttackTime);
                HoldTime.UpdateRemoteState(limiterParam.HoldTime);
                ReleaseTime.UpdateRemoteState(limiterParam.ReleaseTime);
            }
            else
            {
                Enable.EditableState = limiterParam.IsEnabled;
                Threshold.EditableState = limiterParam.Threshold;
                AttackTime.EditableState = limiterParam.AttackTime;
                HoldTime.EditableState = limiterParam.HoldTime;
                ReleaseTime.EditableState = limiterParam.ReleaseTime;
            }

            return true;
        }

        public IEnumerable<Command> _GetRealignSubCommands()
        {
            if (!Exist)
            {
                yield break;
            }

            var module = Channel.Module;
            var channel = (ChannelIdentifier)(byte)(Channel.Index + 1);
            var powerModule = ((AdauBasedModel)module.Device.Model).PowerModule;

            if (FrequencyShaping.Exist)
            {
                yield return new SetFdLimiterDspParameters(module.Architecture, (uint)module.Index, channel, module.Device.AdauDspType, powerModule,
                    Enable.EditableState, Threshold.EditableState, AttackTime.EditableState, HoldTime.EditableState, ReleaseTime.EditableState,
                    module.DefinitionTableInfo);

                foreach (var filter in FrequencyShaping.Layer.Filters)
                {
                    if (filter is FreqShapeEqualizer.ParametricFilter parametric)
                    {
                        foreach (var command in parametric._GetRealignSubCommands())
                        {
                            yield return command;
                        }
                    }
                }

                yield break;
            }

            GetSettings(module.Architecture, channel, Enable.EditableState, Threshold.EditableState, Threshold.StateDetails, module.Device.Model,
                out var resultingEnable, out var resultingThreshold);

            yield return new SetRmsLimiterDspParameters(module.Architecture, (uint)module.Index, channel, module.Device.AdauDspType, powerModule,
                resultingEnable, resultingThreshold, AttackTime.EditableState, HoldTime.EditableState, ReleaseTime.EditableState,
                module.DefinitionTableInfo);
        }
    }
}

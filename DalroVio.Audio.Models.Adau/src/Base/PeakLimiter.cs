/*
 * Peak limiter for an ADAU-based channel. It turns the user's enable, threshold, hold and release
 * values into the values the DSP receives, and sends them. An edit to any one of the four states
 * goes through InvokeCommand. InvokeCommand sends a UI command with the values as entered and a
 * DSP command with the values adjusted by GetSettings. _GetRealignSubCommands applies the same
 * adjustment but produces only the DSP command. UpdateUiParameters stores values read back from
 * the device, either as remote state or as editable state depending on the link and
 * reconfiguration flags.
 */
using System.Collections.Generic;

using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau.DigiModDspL;
using DalroVio.Audio.Models.Adau.Ipal;
using DalroVio.Audio.Models.Adau.LiteMod;
using DalroVio.Audio.Models.Adau.MDrive;
using DalroVio.Audio.Models.Adau.MiniMod;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;

namespace DalroVio.Audio.Models.Adau.Base
{
    /// <summary>
    /// A sealed Limiter whose overrides give the base class the peak-limiter state descriptors,
    /// container name and description, and whose resynchronize hooks push changes to the device.
    /// </summary>
    public sealed class PeakLimiter : DalroVio.Audio.Models.Adau.Base.Limiter
    {
        #region C'tors/D'tor

        internal PeakLimiter()
            : base()
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Each getter expects the device model to implement IComponentAwareEntityModel. The
        /// descriptor singleton passed in selects which state's details (range, maximum and so on)
        /// are returned.
        /// </summary>
        protected override DalroVio.Audio.Components.Details.BooleanStateDetails GetEnableStateDetails()
            => (this.Channel.Module.Device.Model as IComponentAwareEntityModel).GetStateDetails<DalroVio.Audio.Components.Details.BooleanStateDetails>(DalroVio.Audio.Models.Components.Descriptors.PeakLimiterEnableStateDescriptor.Instance);

        protected override DalroVio.Audio.Components.Details.NumericalChangeableStateDetails GetThresholdStateDetails()
            => (this.Channel.Module.Device.Model as IComponentAwareEntityModel).GetStateDetails<DalroVio.Audio.Components.Details.NumericalChangeableStateDetails>(DalroVio.Audio.Models.Components.Descriptors.PeakLimiterThresholdStateDescriptor.Instance);

        protected override DalroVio.Audio.Components.Details.NumericalChangeableStateDetails GetHoldTimeStateDetails()
            => (this.Channel.Module.Device.Model as IComponentAwareEntityModel).GetStateDetails<DalroVio.Audio.Components.Details.NumericalChangeableStateDetails>(DalroVio.Audio.Models.Components.Descriptors.PeakLimiterHoldTimeStateDescriptor.Instance);

        protected override DalroVio.Audio.Components.Details.NumericalChangeableStateDetails GetReleaseTimeStateDetails()
            => (this.Channel.Module.Device.Model as IComponentAwareEntityModel).GetStateDetails<DalroVio.Audio.Components.Details.NumericalChangeableStateDetails>(DalroVio.Audio.Models.Components.Descriptors.PeakLimiterReleaseTimeStateDescriptor.Instance);

        protected override string GetContainerName()
            => "Peak limiter";

        protected override string GetContainerDescription()
            => "The state of the peak limiter";

        #endregion

        #region Public Methods

        /// <summary>
        /// Static and side-effect free. The outputs start as copies of the inputs and are then
        /// adjusted in order: disabled substitution, the early exit, subwoofer halving, then
        /// quartering. Example: Amplifier architecture, an MDrive model, enable false, Maximum 0
        /// and the subwoofer channel give enable true, threshold 5, hold 0, release 0.03, and
        /// finally threshold 2.5 after halving.
        /// </summary>
        public static void GetSettings(AdauBasedConfig architecture, DalroVio.Audio.ChannelIdentifier channel, bool enable, double threshold,
            double holdTime, double releaseTime, NumericalChangeableStateDetails stateDetails, IEntityModel model, out bool resultingEnable,
            out double resultingThreshold, out double resultingHoldTime, out double resultingReleaseTime)
        {
            resultingEnable = enable;
            resultingThreshold = threshold;
            resultingReleaseTime = releaseTime;
            resultingHoldTime = holdTime;

            // For the listed model families a disabled limiter is not sent as disabled. It is sent
            // enabled, with its threshold pushed above the threshold state's maximum.
            if (!enable)
            {
                if (model is BaseLiteModModel || model is BaseDigiModDspLModel ||
                        model is BaseMiniModModel || model is BaseMDriveModel || model is BaseIpalModel)
                {
                    resultingEnable = true;

                    // DigiModDspL models are absent from this test, so in the disabled case they
                    // always take the doubling branch below.
                    if ((architecture == AdauBasedConfig.Amplifier || architecture == AdauBasedConfig.BridgedAmplifier) &&
                        (model is BaseLiteModModel || model is BaseMiniModModel || model is BaseMDriveModel ||
                        model is BaseIpalModel))
                    {
                        resultingThreshold = stateDetails.Maximum + 5;
                        resultingHoldTime = 0;
                        resultingReleaseTime = 0.03;
                    }
                    else
                    {
                        // Example: with Maximum 6 the threshold becomes 12, while hold and release
                        // keep their input values.
                        resultingThreshold = stateDetails.Maximum * 2;
                    }
                }
            }

            // LiteMod with LiteComplete1Way stops here, so the disabled substitution above still
            // applies but no per-channel scaling follows.
            if (model is LiteMod.BaseLiteModModel && architecture == AdauBasedConfig.LiteComplete1Way)
            {
                return;
            }

            if (model is BaseLiteModModel || model is BaseDigiModDspLModel ||
                model is BaseMiniModModel || model is BaseMDriveModel || model is BaseIpalModel)
            {
                // Halving applies to the subwoofer channel whether or not the limiter was enabled,
                // so a substituted threshold is halved too.
                if (channel == DalroVio.Audio.ChannelIdentifier.Subwoofer)
                {
                    resultingThreshold = resultingThreshold / 2;
                }
            }

            // This tests the input enable, not resultingEnable, so thresholds substituted by the
            // disabled path are never quartered. Example: an enabled Ipal non-subwoofer channel
            // with threshold 8 sends 2.
            if (enable)
            {
                if (model is BaseMDriveModel || model is BaseIpalModel)
                {
                    if (channel != DalroVio.Audio.ChannelIdentifier.Subwoofer)
                    {
                        resultingThreshold = resultingThreshold / 4;
                    }
                }
            }
        }

        #endregion

        #region Overriden component methods

        /// <summary>
        /// The parameter order here is threshold, releaseTime, holdTime, which differs from
        /// GetSettings (holdTime, releaseTime). Every caller below passes release before hold.
        /// Nothing is sent when the limiter does not exist.
        /// </summary>
        private void InvokeCommand(bool enable, double threshold, double releaseTime, double holdTime)
        {
            if (!this.Exist)
            {
                return;
            }

            var module = this.Channel.Module;

            // These initial values are overwritten by the out arguments of GetSettings.
            bool resultingEnable = enable;
            double resultingThreshold = threshold;
            double resultingHoldTime = holdTime;
            double resultingReleaseTime = releaseTime;

            // The channel identifier is Index + 1 cast through byte, so channel index 0 maps to
            // identifier value 1.
            DalroVio.Audio.Models.Adau.Base.PeakLimiter.GetSettings(module.Architecture, (DalroVio.Audio.ChannelIdentifier)(byte)(this.Channel.Index + 1), enable, threshold,
                holdTime, releaseTime, this.Threshold.StateDetails, module.Device.Model, out resultingEnable,
                out resultingThreshold, out resultingHoldTime, out resultingReleaseTime);

            // The UI command carries the values as entered, at the UI area offset for this
            // channel's peak-limiter block. The DSP command carries the values adjusted by
            // GetSettings, together with the device's DSP type, power module and definition table.
            module.InvokeUiDspSetCommands(new DalroVio.Audio.Common.Adau.Commands.UI.SetPeakLimiterUiParameters((uint)module.Index,
                (DalroVio.Audio.ChannelIdentifier)(int)(byte)(this.Channel.Index + 1), enable, threshold, holdTime, releaseTime,
                module.UiParameters.GetUiAreaOffset(DalroVio.Audio.Common.Adau.ProcessingBlocks.PeakLimiter, this.Channel.Index, -1, false)),
                new SetPeakLimiterDspParameters(module.Architecture, (uint)module.Index, (DalroVio.Audio.ChannelIdentifier)(int)(byte)(this.Channel.Index + 1), module.Device.AdauDspType, (module.Device.Model as AdauBasedModel).PowerModule,
                resultingEnable, resultingThreshold, resultingHoldTime, resultingReleaseTime, module.DefinitionTableInfo), false);
        }

        /// <summary>
        /// Each resynchronize override substitutes the new value for its own state and takes the
        /// other three from the current editable states.
        /// </summary>
        protected override void OnResynchronizeEnable(bool value)
        {
            InvokeCommand(value, this.Threshold.EditableState, this.ReleaseTime.EditableState, this.HoldTime.EditableState);
        }

        protected override void OnResynchronizeThreshold(double value)
        {
            InvokeCommand(this.Enable.EditableState, value, this.ReleaseTime.EditableState, this.HoldTime.EditableState);
        }

        protected override void OnResynchronizeHoldTime(double value)
        {
            InvokeCommand(this.Enable.EditableState, this.Threshold.EditableState, this.ReleaseTime.EditableState, value);
        }

        protected override void OnResynchronizeReleaseTime(double value)
        {
            InvokeCommand(this.Enable.EditableState, this.Threshold.EditableState, value, this.HoldTime.EditableState);
        }

        #endregion

        /// <summary>
        /// Values read back from the device become remote state when the device is linked and the
        /// module is not reconfiguring. Otherwise they directly replace the editable states. The
        /// method returns true in both cases.
        /// </summary>
        internal bool UpdateUiParameters(DalroVio.Audio.Common.Adau.PeakLimiterParameters limiterParam)
        {
            // The parent is cast with as to AdauBasedChannel, so the parent is expected to be that
            // channel type.
            if ((this.GetParent() as DalroVio.Audio.Models.Adau.Base.AdauBasedChannel).Module.Device.IsLinked &&
                !(this.GetParent() as AdauBasedChannel).Module.ModuleIsReconfiguring)
            {
                this.Enable.UpdateRemoteState(limiterParam.IsEnabled);
                this.HoldTime.UpdateRemoteState(limiterParam.HoldTime);
                this.ReleaseTime.UpdateRemoteState(limiterParam.ReleaseTime);
                this.Threshold.UpdateRemoteState(limiterParam.Threshold);
            }
            else
            {
                this.Enable.EditableState = limiterParam.IsEnabled;
                this.HoldTime.EditableState = limiterParam.HoldTime;
                this.ReleaseTime.EditableState = limiterParam.ReleaseTime;
                this.Threshold.EditableState = limiterParam.Threshold;
            }

            return true;
        }

        /// <summary>
        /// Gets realign sub commands safely.
        /// </summary>
        /// <returns>The list of resultant commands to be invoked.</returns>
        public IEnumerable<DalroVio.Entities.Command> _GetRealignSubCommands()
        {
            // This is an iterator, so nothing runs until the result is enumerated. It yields no
            // commands when the limiter does not exist and exactly one DSP command when it does.
            var module = this.Channel.Module;

            if (this.Exist)
            {
                bool resultingEnable = this.Enable.EditableState;
                double resultingThreshold = this.Threshold.EditableState;
                double resultingHoldTime = this.HoldTime.EditableState;
                double resultingReleaseTime = this.ReleaseTime.EditableState;

                // The same adjustment as InvokeCommand, fed from the current editable states, so
                // realignment sends what an edit would have sent to the DSP.
                DalroVio.Audio.Models.Adau.Base.PeakLimiter.GetSettings(module.Architecture, (DalroVio.Audio.ChannelIdentifier)(byte)(this.Channel.Index + 1), this.Enable.EditableState,
                    this.Threshold.EditableState, this.HoldTime.EditableState, this.ReleaseTime.EditableState, this.Threshold.StateDetails,
                    module.Device.Model, out resultingEnable, out resultingThreshold, out resultingHoldTime, out resultingReleaseTime);

                // No UI command is produced here, only the DSP parameters.
                yield return new SetPeakLimiterDspParameters(module.Architecture, (uint)module.Index, (DalroVio.Audio.ChannelIdentifier)(int)(byte)(this.Channel.Index + 1), module.Device.AdauDspType, (module.Device.Model as AdauBasedModel).PowerModule,
                        resultingEnable, resultingThreshold, resultingHoldTime, resultingReleaseTime, module.DefinitionTableInfo);
            }
        }
    }
}

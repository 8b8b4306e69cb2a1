/*
 * Copies settings in both directions between this module's live components and a UiParameters
 * object. GetUpdatedUiParameters reads editable states from the mono mix, the input routing, the
 * input equalizers, each output channel (equalizer, crossovers, peak and RMS limiters, damping
 * control) and, when AutoKinelli is set, the GPIO controllers. It writes them into the module's
 * own UiParameters and returns that instance. UpdateUiParameters goes the other way: it hands each
 * channel's section of the given object to the matching component's own UpdateUiParameters, then
 * sets mono mix, input routing and mute LEDs. For those last values, a linked device that is not
 * reconfiguring gets a remote state update; otherwise only the local editable state changes.
 */
using System;
using System.Linq;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Filters;
using DalroVio.Audio.Common.Filters.Enums;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Multi;
using InputParametricFilter = DalroVio.Audio.Models.Adau.Base.InputEqualizer.ParametricFilter;
using OutputParametricFilter = DalroVio.Audio.Models.Adau.Base.OutputEqualizer.ParametricFilter;
using OutputCrossoverFilter = DalroVio.Audio.Models.Adau.Base.OutputEqualizer.CrossoverFilter;
using FreqShapeParametricFilter = DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer.ParametricFilter;
using CrossoverFilterKind = DalroVio.Audio.Common.Filters.Enums.CrossoverFilterKind;

namespace DalroVio.Audio.Models.Adau.Base;

public partial class AdauBasedModule : FeatureableDynamicComponentContainer
{
    #region InterfaceImplementation

    /// <summary>
    /// Fills the cached UiParameters in place rather than building a new one, so every caller gets
    /// the same instance back. Sections whose component has Exist false are not touched and keep
    /// their earlier values. considerGroupParams changes only how input gain is read.
    /// </summary>
    public UiParameters GetUpdatedUiParameters(bool considerGroupParams)
    {
        if (MonoMix.Exist)
        {
            UiParameters.MonoMix = MonoMix!.EditableState;
        }

        // Routing and the GPIO sections are gated on AutoKinelli here, while UpdateUiParameters
        // gates the same data on the device being an OttoCanaliAmp.
        if (AutoKinelli)
        {
            UiParameters.InputRouting = InputRouting.EditableState;
        }

        // INPUT
        foreach (var x in InputEqualizers)
        {
            if (x.Gain.Exist)
            {
                // When the gain is a RemoteableMultiComponent<double>, considerGroupParams picks
                // its source: true reads EditableState and false reads BaseEditableState. Any
                // other gain component falls back to its plain EditableState, cast to double.
                var xg = x.Gain as RemoteableMultiComponent<double>;
                var value = xg is not null
                    ? considerGroupParams
                        ? xg.EditableState
                        : xg.BaseEditableState
                    : (double) x.Gain.EditableState;

                UiParameters.InputChannels[x.Index].Gain = (float) value;
                // Phase reverse sits inside the gain check, so a channel without a gain component
                // never has its phase flag copied.
                UiParameters.InputChannels[x.Index].PhaseReverse = x.PhaseReverse.EditableState;
            }

            if (x.Mute.Exist)
            {
                // Input mute reads BaseEditableState, whereas output mute below reads
                // EditableState.
                UiParameters.InputChannels[x.Index].Mute = x.Mute.BaseEditableState;
            }

            if (x.Delay.Exist)
            {
                UiParameters.InputChannels[x.Index].Delay = (float) x.Delay.EditableState;
            }

            // Each filter's Id is used directly as the index into the channel's Filters
            // collection, so every Id must fall inside that collection's range.
            foreach (var f in x.Layer.Filters.OfType<InputParametricFilter>())
            {
                UiParameters.InputChannels[x.Index].Filters[f.Id].IsEnabled = f.Enable.EditableState;
                UiParameters.InputChannels[x.Index].Filters[f.Id].Type = f.Type.EditableState;
                UiParameters.InputChannels[x.Index].Filters[f.Id].Frequency = (float) f.Frequency.EditableState;
                UiParameters.InputChannels[x.Index].Filters[f.Id].Q = (float) f.Q.EditableState;
                UiParameters.InputChannels[x.Index].Filters[f.Id].Slope = (float) f.Slope.EditableState;
                UiParameters.InputChannels[x.Index].Filters[f.Id].Gain = (float) f.Gain.EditableState;
            }
        }

        // OUTPUT
        foreach (var x in Channels)
        {
            if (AutoKinelli)
            {
                // The direct cast throws InvalidCastException if a channel is not an
                // AdauBasedChannelMeter. Under AutoKinelli every channel must therefore be of that
                // type.
                UiParameters.GpioChannels[x.Index].MuteLed = ((AdauBasedChannelMeter) x).Mute.EditableState;
            }

            var oEq = x.OutputEqualizer;
            if (oEq.Gain.Exist)
            {
                UiParameters.OutputChannels[x.Index].Gain = (float) oEq.Gain.EditableState;
                UiParameters.OutputChannels[x.Index].PhaseReverse = oEq.PhaseReverse.EditableState;
            }

            if (oEq.Mute.Exist)
            {
                UiParameters.OutputChannels[x.Index].Mute = oEq.Mute.EditableState;
            }

            if (oEq.Delay.Exist)
            {
                UiParameters.OutputChannels[x.Index].Delay = (float) oEq.Delay.EditableState;
            }

            foreach (var f in oEq.Layer.Filters.OfType<OutputParametricFilter>())
            {
                UiParameters.OutputChannels[x.Index].Filters[f.Id].IsEnabled = f.Enable.EditableState;
                UiParameters.OutputChannels[x.Index].Filters[f.Id].Type = f.Type.EditableState;
                UiParameters.OutputChannels[x.Index].Filters[f.Id].Frequency = (float) f.Frequency.EditableState;
                UiParameters.OutputChannels[x.Index].Filters[f.Id].Q = (float) f.Q.EditableState;
                UiParameters.OutputChannels[x.Index].Filters[f.Id].Slope = (float) f.Slope.EditableState;
                UiParameters.OutputChannels[x.Index].Filters[f.Id].Gain = (float) f.Gain.EditableState;
            }

            foreach (var f in oEq.Layer.Filters.OfType<OutputCrossoverFilter>())
            {
                // A HighPass crossover goes to slot 0 and any other kind to slot 1. If two filters
                // of the same kind are present, the later one overwrites the earlier.
                var i = f.Kind is CrossoverFilterKind.HighPass ? 0 : 1;

                UiParameters.OutputChannels[x.Index].Crossovers[i].IsEnabled = f.Enable.EditableState;
                UiParameters.OutputChannels[x.Index].Crossovers[i].Kind = f.Kind;
                UiParameters.OutputChannels[x.Index].Crossovers[i].Frequency = (float) f.Frequency.EditableState;
                UiParameters.OutputChannels[x.Index].Crossovers[i].Alignment = f.Alignment.EditableState;
                UiParameters.OutputChannels[x.Index].Crossovers[i].Slope = (float) f.Slope.EditableState;
                // Indexes are copied position by position. The target Indexes array must be at
                // least as long as FiltersIndexes.
                for (var j = 0; j < f.FiltersIndexes.Count(); j++)
                {
                    // Math.Max raises anything below -1 to -1 before the narrowing cast. For
                    // example, -5 becomes -1 and 3 stays 3.
                    UiParameters.OutputChannels[x.Index].Crossovers[i].Indexes[j] =
                        (sbyte) Math.Max(f.FiltersIndexes[j].EditableState, -1);
                }
            }

            // PEAK LIMITER
            var peakLimiter = x.PeakLimiter;
            if (peakLimiter.Exist)
            {
                UiParameters.OutputChannels[x.Index].PeakLimiter.IsEnabled = peakLimiter.Enable.EditableState;
                UiParameters.OutputChannels[x.Index].PeakLimiter.Threshold = (float) peakLimiter.Threshold.EditableState;
                UiParameters.OutputChannels[x.Index].PeakLimiter.HoldTime = (float) peakLimiter.HoldTime.EditableState;
                UiParameters.OutputChannels[x.Index].PeakLimiter.ReleaseTime =
                    (float) peakLimiter.ReleaseTime.EditableState;
            }

            // RMS LIMITER
            var rmsLimiter = x.RMSLimiter;
            if (rmsLimiter.Exist)
            {
                // The RMS limiter is stored under the FdLimiter section of the output channel.
                UiParameters.OutputChannels[x.Index].FdLimiter.IsEnabled = rmsLimiter.Enable.EditableState;
                UiParameters.OutputChannels[x.Index].FdLimiter.Threshold = (float) rmsLimiter.Threshold.EditableState;
                UiParameters.OutputChannels[x.Index].FdLimiter.HoldTime = (float) rmsLimiter.HoldTime.EditableState;
                UiParameters.OutputChannels[x.Index].FdLimiter.ReleaseTime = (float) rmsLimiter.ReleaseTime.EditableState;
                UiParameters.OutputChannels[x.Index].FdLimiter.AttackTime = (float) rmsLimiter.AttackTime.EditableState;

                // The frequency-shaping filters are only read when the RMS limiter itself exists,
                // because they sit inside that block.
                if (rmsLimiter.FrequencyShaping.Exist)
                {
                    foreach (var f in rmsLimiter.FrequencyShaping.Layer.Filters.OfType<FreqShapeParametricFilter>())
                    {
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].IsEnabled = f.Enable.EditableState;
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].Type = f.Type.EditableState;
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].Frequency =
                            (float) f.Frequency.EditableState;
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].Q = (float) f.Q.EditableState;
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].Slope =
                            (float) f.Slope.EditableState;
                        UiParameters.OutputChannels[x.Index].FdLimiter.Filters[f.Id].Gain = (float) f.Gain.EditableState;
                    }
                }
            }

            if (x.DampingController.Exist)
            {
                var ddparams = UiParameters.OutputChannels[x.Index].DampingControl;
                // DampingControl can be null in the target parameters. In that case the controller
                // values are skipped even though the controller exists.
                if (ddparams is not null)
                {
                    ddparams.DampingFactor = x.DampingController.DampingFactor.EditableState;
                    ddparams.IsEnabled = x.DampingController.Enabled.EditableState;
                }
            }
        }

        // GPIO
        if (AutoKinelli)
        {
            // This cast throws if Device is not an OttoCanaliAmp, so AutoKinelli must only be set
            // on such devices.
            var amp = (OttoCanaliAmp) Device;

            for (var i = 0; i < UiParameters.GpioChannels.Count(); i++)
            {
                // Slot numbers are zero-based but identifiers are offset by one: slot 0 becomes
                // (ChannelIdentifier)1, slot 1 becomes (ChannelIdentifier)2.
                var id = (ChannelIdentifier) (i + 1);
                // The controller is chosen by this module's Index together with the channel
                // identifier, through the amp's own index lookup.
                var oc = amp.GpioControllers[amp.GetGpioControllerIndex((uint) Index, id)];
                // The tone generator is shared by the whole module. It is read from the controller
                // of the Ch1 iteration only.
                if (id is ChannelIdentifier.Ch1)
                {
                    UiParameters.PtToneGenerator.IsEnabled = oc.ToneOutputEnable.EditableState;
                    UiParameters.PtToneGenerator.Frequency = (float) oc.ToneOutputFrequency.EditableState;
                    UiParameters.PtToneGenerator.Amplitude = (float) oc.ToneOutputAmplitude.EditableState;
                }

                var cc = UiParameters.GpioChannels[i];
                cc.PtInputVoltage.IsEnabled = oc.ToneInputAlarmEnable.EditableState;
                cc.PtInputVoltage.Frequency = (float) oc.ToneInputFrequency.EditableState;
                cc.PtInputVoltage.Low = (float) oc.ToneInputAmplitudeMinimum.EditableState;
                cc.PtInputVoltage.High = (float) oc.ToneInputAmplitudeMaximum.EditableState;
                cc.PtOutputVoltage.IsEnabled = oc.ToneOutputAlarmEnable.EditableState;
                cc.PtOutputVoltage.Low = (float) oc.ToneOutputAmplitudeMinimum.EditableState;
                cc.PtOutputVoltage.High = (float) oc.ToneOutputAmplitudeMaximum.EditableState;
                cc.PtOutputCurrent.IsEnabled = oc.LoadImpedanceAlarmEnable.EditableState;
                // The output-current alarm range is filled from the load impedance minimum and
                // maximum.
                cc.PtOutputCurrent.Low = (float) oc.LoadImpedenceMinimum.EditableState;
                cc.PtOutputCurrent.High = (float) oc.LoadImpedenceMaximum.EditableState;
            }
        }

        return UiParameters;
    }

    /// <summary>
    /// Pushes UI values into the components, output channels first, then inputs, then mono mix and
    /// device-specific state.
    /// </summary>
    public bool UpdateUiParameters(UiParameters pp)
    {
        // GENERAL
        var isOttoCanali = Device is OttoCanaliAmp;

        // OUTPUT
        foreach (var x in Channels)
        {
            // ElementAtOrDefault gives null when pp has fewer output channels than the module, so
            // extra channels are skipped instead of throwing.
            var outCh = pp.OutputChannels.ElementAtOrDefault(x.Index);
            if (outCh is not null)
            {
                // The equalizer is updated without an Exist check, unlike the limiters and the
                // damping controller after it.
                x.OutputEqualizer.UpdateUiParameters(outCh);

                if (x.RMSLimiter.Exist)
                {
                    x.RMSLimiter.UpdateUiParameters(outCh.FdLimiter);
                }

                if (x.PeakLimiter.Exist)
                {
                    x.PeakLimiter.UpdateUiParameters(outCh.PeakLimiter);
                }

                if (x.DampingController.Exist)
                {
                    // DampingControl is passed even when it is null; the controller's own method
                    // receives it as is.
                    x.DampingController.UpdateUiParameters(outCh.DampingControl);
                }
            }
        }

        // INPUT
        foreach (var x in InputEqualizers)
        {
            var inCh = pp.InputChannels.ElementAtOrDefault(x.Index);
            if (inCh is not null)
            {
                x.UpdateUiParameters(inCh);
            }
        }

        if (MonoMix.Exist)
        {
            // A linked device that is not reconfiguring gets the value through UpdateRemoteState.
            // Otherwise the value is only set locally as the editable state.
            if (Device.IsLinked && !ModuleIsReconfiguring)
            {
                MonoMix.UpdateRemoteState(pp.MonoMix);
            }
            else
            {
                MonoMix.EditableState = pp.MonoMix;
            }
        }

        // OttoCanali specific
        if (isOttoCanali)
        {
            if (Device.IsLinked && !ModuleIsReconfiguring)
            {
                InputRouting.UpdateRemoteState(pp.InputRouting);
            }
            else
            {
                InputRouting.EditableState = pp.InputRouting;
            }

            // OfType silently skips channels that are not AdauBasedChannelMeter. The read path
            // casts them directly instead.
            foreach (var x in Channels.OfType<AdauBasedChannelMeter>())
            {
                var gpioCh = pp.GpioChannels.ElementAtOrDefault(x.Index);
                if (gpioCh is not null)
                {
                    if (Device.IsLinked && !ModuleIsReconfiguring)
                    {
                        // Mute LED state is written to the channel's Mute component, the same one
                        // GetUpdatedUiParameters reads back as MuteLed.
                        x.Mute.UpdateRemoteState(gpioCh.MuteLed);
                    }
                    else
                    {
                        x.Mute.EditableState = gpioCh.MuteLed;
                    }
                }
            }
        }

        // The method always returns true; any failure can only reach the caller as an exception.
        return true;
    }

    #endregion
}

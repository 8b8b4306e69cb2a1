/*
 * Turns the module's current editable settings into two outputs for the device. The first is an
 * ordered list of DSP parameter commands: mono mix, then each input stage, then each output
 * channel's gain, delay, filters, limiters and damping, then tone and load checks on OttoCanaliAmp
 * devices. The second is a flat array of lock flags packed into LockingData. Both walk
 * InputEqualizers and Channels in collection order, so the position of each entry depends on that
 * order. Module index and DefinitionTableInfo are passed into every command.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DalroVio.Adau;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Commands.Base;
using DalroVio.Audio.Common.Adau.Commands.DSP;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Features;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
using DalroVio.Audio.Models.Adau.OttoCanali;
using DalroVio.Collections.LinqOverrides;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Multi;
using DalroVio.Entities.Extensions;
using DalroVio.Entities.Firmware;
using DalroVio.Interfaces;
using DalroVio.Security;

namespace DalroVio.Audio.Models.Adau.Base
{
    public partial class AdauBasedModule : FeatureableDynamicComponentContainer, IFirmwareVersionsAwareComponentContainer
    {
        /// <summary>
        /// Generates the list of DSP parameters for the Setup Parameteres Transport Message.
        /// </summary>
        public IEnumerable<BaseSetDspParameters> GenerateDspParametrsList()
        {
            // Commands are appended in a fixed sequence and returned in that same order, so the
            // position of each command follows from this method's steps.
            var parameters = new List<BaseSetDspParameters>();

            if (MonoMix.Exist)
            {
                // Mono mix is a module-wide setting, so it gets one command and no channel
                // identifier.
                parameters.Add(new SetMonoMixDspParameters((uint)Index, MonoMix.EditableState, DefinitionTableInfo));
            }

            foreach (var inputEqualizer in InputEqualizers)
            {
                if (inputEqualizer.Gain.Exist)
                {
                    // When the gain is a RemoteableMultiComponent its BaseEditableState is sent;
                    // otherwise the plain EditableState is used.
                    var multiComponent = inputEqualizer.Gain as RemoteableMultiComponent<double>;
                    var gain = multiComponent != null ? multiComponent.BaseEditableState : inputEqualizer.Gain.EditableState;
                    // The channel identifier is the zero-based equalizer index plus one, so index
                    // 0 becomes identifier value 1. Phase reverse and mute ride along in the same
                    // gain command, and mute always uses BaseEditableState.
                    parameters.Add(new SetInputGainDspParameters((uint)Index, (ChannelIdentifier)((byte)(inputEqualizer.Index + 1)), gain, inputEqualizer.PhaseReverse.EditableState, inputEqualizer.Mute.BaseEditableState, DefinitionTableInfo));
                }
                
                // Input delay is sent only when the delay exists and AdauDspType is 0. For any
                // other DSP type no input delay command is produced at all.
                if (inputEqualizer.Delay.Exist && (Device.AdauDspType == 0))
                {
                    double scaleFactor, secondScaleFactor;
                    // Two scale factors are produced by GetHighDspDelayValues for this equalizer
                    // index and sent in place of a raw delay value.
                    GetHighDspDelayValues(inputEqualizer.Index, -1d, out scaleFactor, out secondScaleFactor);
                    parameters.Add(new SetInputDelayDspParameters((uint)Index, (ChannelIdentifier)((byte)(inputEqualizer.Index + 1)), scaleFactor, secondScaleFactor, Device.AdauDspType, DefinitionTableInfo));
                }

                var eqLayerFilters = inputEqualizer.Layer.Filters;
                // Only parametric filters in the layer are sent, each tagged with its own Id. They
                // go out whether or not the filter is enabled, because Enable is sent as a field.
                foreach (var filter in eqLayerFilters.OfType<DalroVio.Audio.Models.Adau.Base.InputEqualizer.ParametricFilter>())
                {
                    parameters.Add(new SetInputEqFilterDspParameters((uint) Index, (byte) filter.Id,
                        (ChannelIdentifier) ((byte) (inputEqualizer.Index + 1)), filter.Enable.EditableState,
                        filter.Type.EditableState, filter.Frequency.EditableState, filter.Q.EditableState,
                        filter.Slope.EditableState, filter.Gain.EditableState, DefinitionTableInfo));
                }
            }

            // The power module type comes from the device model cast to AdauBasedModel. The
            // limiter commands below take it as an argument.
            var powerModuleType = ((AdauBasedModel)Device.Model).PowerModule;
            foreach (var channel in Channels)
            {
                var outputEqualizerModule = channel.OutputEqualizer;
                var channelId = (ChannelIdentifier)((byte)(channel.Index + 1));

                // On OttoCanaliAmp devices each channel also sends a mute command, read from the
                // channel cast to AdauBasedChannelMeter.
                if (Device is OttoCanaliAmp) // PD-1127 - Bad implementation: Mute shouldn't be an amplifier behavior.
                {
                    parameters.Add(new SetMuteDspParameters((uint)Index, channelId, ((AdauBasedChannelMeter)channel).Mute.EditableState, DefinitionTableInfo));
                }
                
                if (outputEqualizerModule.Gain.Exist)
                {
                    // Output gain bundles phase reverse and mute, like the input gain command
                    // does.
                    parameters.Add(new SetOutputGainDspParameters((uint)Index, channelId, outputEqualizerModule.Gain.EditableState, outputEqualizerModule.PhaseReverse.EditableState, outputEqualizerModule.Mute.EditableState, DefinitionTableInfo));
                }
                
                if (outputEqualizerModule.Delay.Exist)
                {
                    // Unlike input delay, output delay sends its editable value directly and
                    // passes the DSP type, with no extra DSP-type check.
                    parameters.Add(new SetOutputDelayDspParameters((uint)Index, channelId, outputEqualizerModule.Delay.EditableState, Device.AdauDspType, DefinitionTableInfo));
                }

                var eqLayerFilters = outputEqualizerModule.Layer.Filters;
                foreach (var filter in eqLayerFilters.OfType<DalroVio.Audio.Models.Adau.Base.OutputEqualizer.ParametricFilter>())
                {
                    parameters.Add(new SetOutputEqFilterDspParameters((uint)Index, (byte)filter.Id, channelId, filter.Enable.EditableState, filter.Type.EditableState, filter.Frequency.EditableState, filter.Q.EditableState, filter.Slope.EditableState, filter.Gain.EditableState, DefinitionTableInfo));
                }

                // Crossover filters are handled in a second pass over the same filter list, after
                // all parametric filters of the channel.
                foreach (var filter in eqLayerFilters.OfType<DalroVio.Audio.Models.Adau.Base.OutputEqualizer.CrossoverFilter>())
                {
                    // Only enabled crossovers produce a command, so a disabled crossover emits
                    // nothing. This differs from parametric filters, which always send their
                    // enable flag.
                    if (filter.Enable.EditableState)
                    {
                        // The crossover's filter slots are read from FiltersIndexes as an array of
                        // editable states and passed last.
                        parameters.Add(new SetXOverDspParameters((uint) Index, channelId, filter.Enable.EditableState,
                            filter.Kind, filter.Alignment.EditableState, filter.Frequency.EditableState,
                            filter.Slope.EditableState, DefinitionTableInfo, filter.FiltersIndexes.GetEditableStatesArray()));
                    }
                }

                // Peak Limiter
                var dspType = Device.AdauDspType;
                var peakLimiter = channel.PeakLimiter;
                if (peakLimiter.Exist)
                {
                    // The peak limiter command carries Architecture, DSP type and power module
                    // type together with enable, threshold, hold and release.
                    parameters.Add(new SetPeakLimiterDspParameters(Architecture, (uint)Index, channelId, dspType, powerModuleType, peakLimiter.Enable.EditableState, peakLimiter.Threshold.EditableState, peakLimiter.HoldTime.EditableState, peakLimiter.ReleaseTime.EditableState, DefinitionTableInfo));
                }
                
                // RMS Limiter
                var rmsLimiter = channel.RMSLimiter;
                if (rmsLimiter.Exist)
                {
                    // When frequency shaping exists, the limiter is sent as an FD limiter followed
                    // by its shaping filters. Otherwise a plain RMS limiter command is sent, so
                    // the two never both appear for one channel.
                    if (rmsLimiter.FrequencyShaping.Exist)
                    {
                        parameters.Add(new SetFdLimiterDspParameters(Architecture, (uint)Index, channelId, dspType, powerModuleType, rmsLimiter.Enable.EditableState, rmsLimiter.Threshold.EditableState, rmsLimiter.AttackTime.EditableState, rmsLimiter.HoldTime.EditableState, rmsLimiter.ReleaseTime.EditableState, DefinitionTableInfo));

                        var layer = rmsLimiter.FrequencyShaping.Layer;
                        var shapingFilters = layer.Filters;
                        // Shaping filters follow the same pattern as the equalizer filters: only
                        // parametric ones, each with its Id and all its fields.
                        foreach (var filter in shapingFilters.OfType<DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer.ParametricFilter>())
                        {
                            parameters.Add(new SetFdLimiterFilterDspParameters((uint)Index, (byte)filter.Id, channelId,
                                filter.Enable.EditableState, filter.Type.EditableState, filter.Frequency.EditableState,
                                filter.Q.EditableState, filter.Slope.EditableState, filter.Gain.EditableState, DefinitionTableInfo));
                        }
                    }
                    else
                    {
                        parameters.Add(new SetRmsLimiterDspParameters(Architecture, (uint)Index, channelId, dspType, powerModuleType, rmsLimiter.Enable.EditableState, rmsLimiter.Threshold.EditableState, rmsLimiter.AttackTime.EditableState, rmsLimiter.HoldTime.EditableState, rmsLimiter.ReleaseTime.EditableState, DefinitionTableInfo));
                    }
                }

                // Output damping
                if (channel.DampingController.Exist)
                {
                    // The user damping factor is multiplied by a model-specific scale factor
                    // before sending. For example, a factor of 50 and a scale of 0.5 send 25.
                    var scaleFactor = DampingController.GetScaleFactor(Device.Model);
                    parameters.Add(new SetDampingDspParameters((uint) Index, channelId,
                        channel.DampingController.DampingFactor.EditableState * scaleFactor,
                        channel.DampingController.Enabled.EditableState, DefinitionTableInfo));
                }
            }

            if (Device is OttoCanaliAmp)
            {
                // Input routing is module-wide and is sent once, after all channel commands.
                parameters.Add(new SetInputSourceDspParameters((uint)Index, InputRouting.EditableState, DefinitionTableInfo));

                var ottoAmp = (OttoCanaliAmp)Device;
                // GPIO controllers are looked up from channel A's index. Channel i then uses the
                // controller at that index plus i, so the controllers are expected to be
                // contiguous, one per channel.
                var gpioIndex = ottoAmp.GetGpioControllerIndex((uint)Index, ChannelIdentifier.ChannelA);

                for (int i = 0; i < Channels.Count; i++)
                {
                    var gpio = ottoAmp.GpioControllers[gpioIndex + i];
                    // Here the identifier comes from the loop counter, not from channel.Index, so
                    // channel numbering follows the position in Channels.
                    var channelId = (ChannelIdentifier)((byte)i + 1);

                    var tmpBool = gpio.ToneInputAlarmEnable.EditableState;
                    // With the input tone alarm enabled, the user's minimum and maximum amplitudes
                    // become the alarm and clipping thresholds. With it disabled, the range
                    // Minimum and Maximum from the state details are sent instead.
                    var tmpValue = tmpBool ? gpio.ToneInputAmplitudeMinimum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneInputAmplitudeMinimum.StateDetails)).Minimum;
                    parameters.Add(new SetPtDetectVinThDspParameters((uint)Index, channelId, ThresholdType.AlarmType, tmpValue, DefinitionTableInfo));
                    tmpValue = tmpBool ? gpio.ToneInputAmplitudeMaximum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneInputAmplitudeMaximum.StateDetails)).Maximum;
                    parameters.Add(new SetPtDetectVinThDspParameters((uint)Index, channelId, ThresholdType.ClippingType, tmpValue, DefinitionTableInfo));
                    // The input detection filter is tuned to the input tone frequency.
                    parameters.Add(new SetPtDetectVinFilterDspParameters((uint)Index, channelId, gpio.ToneInputFrequency.EditableState, DefinitionTableInfo));

                    // Tone generator enable, gain and frequency have no channel argument, so they
                    // are sent once, using the first channel's GPIO settings.
                    if (channelId == ChannelIdentifier.ChannelA)
                    {
                        parameters.Add(new SetPtDetectTgEnableDspParameters((uint)Index, gpio.ToneOutputEnable.EditableState, DefinitionTableInfo));
                        parameters.Add(new SetPtDetectTgGainDspParameters((uint)Index, gpio.ToneOutputAmplitude.EditableState, DefinitionTableInfo));
                        parameters.Add(new SetPtDetectTgFreqDspParameters((uint)Index, gpio.ToneOutputFrequency.EditableState, DefinitionTableInfo));
                    }

                    // The output voltage and current detection filters are both tuned to the
                    // generated tone frequency.
                    parameters.Add(new SetPtDetectVoutFilterDspParameters((uint)Index, channelId, gpio.ToneOutputFrequency.EditableState, DefinitionTableInfo));
                    parameters.Add(new SetPtDetectIoutFilterDspParameters((uint)Index, channelId, gpio.ToneOutputFrequency.EditableState, DefinitionTableInfo));
                    
                    tmpBool = gpio.ToneOutputAlarmEnable.EditableState;
                    // Output amplitude thresholds follow the same rule as the input ones: user
                    // values when the alarm is enabled, range bounds when it is disabled.
                    tmpValue = tmpBool ? gpio.ToneOutputAmplitudeMinimum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneOutputAmplitudeMinimum.StateDetails)).Minimum;
                    parameters.Add(new SetPtDetectVoutThDspParameters((uint)Index, channelId, ThresholdType.AlarmType, tmpValue, DefinitionTableInfo));
                    tmpValue = tmpBool ? gpio.ToneOutputAmplitudeMaximum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneOutputAmplitudeMaximum.StateDetails)).Maximum;
                    parameters.Add(new SetPtDetectVoutThDspParameters((uint)Index, channelId, ThresholdType.ClippingType, tmpValue, DefinitionTableInfo));

                    var tmpBool2 = gpio.LoadImpedanceAlarmEnable.EditableState;
                    // Current thresholds are tone amplitude divided by impedance. The alarm uses
                    // the maximum impedance, giving the lower current: amplitude 10 with
                    // impedances 2 to 8 gives 10/8 = 1.25 for the alarm and 10/2 = 5 for clipping.
                    // When the alarm is disabled, range bounds are divided instead. A zero divisor
                    // gives infinity under double division rather than an exception.
                    tmpValue = tmpBool2 ? gpio.ToneOutputAmplitude.EditableState / gpio.LoadImpedenceMaximum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneOutputAmplitude.StateDetails)).Minimum / ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.LoadImpedenceMinimum.StateDetails)).Maximum;
                    var tmpValue2 = tmpBool2 ? gpio.ToneOutputAmplitude.EditableState / gpio.LoadImpedenceMinimum.EditableState : ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.ToneOutputAmplitude.StateDetails)).Maximum / ((DalroVio.Entities.Components.Generic.IRangedStateDetails<double>)((NumericalChangeableStateDetails)gpio.LoadImpedenceMaximum.StateDetails)).Minimum;
                    // For current, the clipping threshold is added before the alarm threshold, the
                    // reverse of the voltage thresholds.
                    parameters.Add(new SetPtDetectIoutThDspParameters((uint)Index, channelId, ThresholdType.ClippingType, tmpValue2, DefinitionTableInfo));
                    parameters.Add(new SetPtDetectIoutThDspParameters((uint)Index, channelId, ThresholdType.AlarmType, tmpValue, DefinitionTableInfo));
                }
            }

            // An empty InputEqualizers or Channels collection just contributes no commands for
            // that stage.
            return parameters;
        }

        /// <summary>
        /// Gets the locking data related to each component.
        /// </summary>
        public LockingData GetLockingData()
        {
            // The flags are positional, so their meaning depends entirely on the order in which
            // they are added below.
            var manager = new List<bool>();
            // The first entry is always the module locker's state.
            manager.Add(Locker.IsLocked);

            if ((int)Architecture > 3)
            {
                // Only architectures above 3 add a module-level lock flag. This shifts every later
                // position by one.
                manager.Add(Locking == LockingType.Locked);
            }

            foreach (var inputEqualizer in InputEqualizers)
            {
                // Input equalizer lock flags come first, one per equalizer in collection order.
                manager.Add(inputEqualizer.Locking == LockingType.Locked);
            }

            foreach (var channel in Channels)
            {
                // Each channel adds four flags in this exact order: output equalizer, RMS limiter,
                // peak limiter, damping.
                manager.Add(channel.OutputEqualizer.Locking == LockingType.Locked);
                manager.Add(channel.RMSLimiter.Locking == LockingType.Locked);
                manager.Add(channel.PeakLimiter.Locking == LockingType.Locked);
                manager.Add(channel.DampingController.Locking == LockingType.Locked);
            }

            foreach (var inputEqualizer in InputEqualizers)
            {
                // These entries are true when the EQ controls are unlocked, the opposite sense of
                // the lock flags before them.
                manager.Add(inputEqualizer.EqControlsUnlocked);
            }

            foreach (var channel in Channels)
            {
                manager.Add(channel.OutputEqualizer.EqControlsUnlocked);
            }

            // The locker code, the constant 2, the architecture and the flag array are passed to
            // LockingData in that order.
            return new LockingData(Locker.GetCode(), 2, Architecture, manager.ToArray());
        }
    }
}

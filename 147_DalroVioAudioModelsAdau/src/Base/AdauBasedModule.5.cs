namespace DalroVio.Audio.Models.Adau.Base
{
    using DalroVio.Audio.Common;
    using DalroVio.Audio.Common.Adau.Commands.DSP;
    using DalroVio.Audio.Entities.Features;
    using DalroVio.Audio.Components.Details;
    using DalroVio.Audio.Models.Adau.Base.FreqShapeEqualizer;
    using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
    using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
    using DalroVio.Entities;
    using DalroVio.Entities.Components.Base;
    using DalroVio.Entities.Components.Multi;
    using System;
    using System.Xml.Serialization;
    using DalroVio.Audio.Common.Interfaces;
    using DalroVio.Collections;
    using DalroVio.Extensions;
    using DalroVio.Entities.Firmware;
    using DalroVio.Entities.Extensions;
    using System.Collections.Generic;
    using DalroVio.Security;
    using DalroVio.Audio.Models.Adau.OttoCanali;
    using System.IO;
    using DalroVio.Audio.Common.Adau;
    using DalroVio.Audio.Entities.Presets;
    using DalroVio.Collections.ObjectModel;
    using Entities;
    using DalroVio.Audio.Common.Adau.Commands.Base;
    using Exceptions;
    using System.Linq;
    using DalroVio.Audio.Common.Filters.Enums;
    using DalroVio.Audio.Common.Equalizers.Interfaces;
    using Components;
    using DalroVio.Entities.Components;
    using DalroVio.Audio.Common.Equalizers;

    public partial class AdauBasedModule : FeatureableDynamicComponentContainer, IFirmwareVersionsAwareComponentContainer, ISupportChannelsLinking, ISupportCurrentPresetId, IModule
    {
        public byte[] GetUpdatedBinaryData(
            StatusOperation operation,
            bool considerGroupParams)
        {
            // The image always starts as a copy of the stored preset, so any parameter not
            // rewritten below keeps its stored bytes. The stored array itself is never modified.
            var binaryData = new byte[ActivePresetData.EditableState.Length];
            this.ActivePresetData.EditableState.CopyTo(
                array: binaryData,
                index: 0);

            // An empty preset is returned as an empty array with nothing written, no name and no
            // checksum.
            if (binaryData.Length > 0)
            {
                // Interface parameters are refreshed first, honouring the group flag, so that the
                // encoded block reflects the current state.
                this.GetUpdatedUiParameters(considerGroupParams: considerGroupParams);
                var uiData = this.UiParameters.Encode();

                // The encoded interface parameters go to the fixed offset 10334.
                this.WriteData(binaryData, 10334, uiData);

                // Each optional block is written only when its feature exists on this module;
                // otherwise its bytes stay as copied from the preset.
                if (this.MonoMix.Exist)
                {
                    // Each command serialises into its own fresh stream, and WriteParameters then
                    // places that stream's contents into the image.
                    var memoryStream = new MemoryStream();

                    var setMonoMixDspParamCommand = new SetMonoMixDspParameters(
                        module: (uint)this.Index,
                        monoMix: this.MonoMix.EditableState,
                        definitionTableInfo: this.DefinitionTableInfo);

                    AdauHelper.GetMonoMixDspParameters(
                        command: setMonoMixDspParamCommand,
                        memoryStream: memoryStream,
                        definitionTable: setMonoMixDspParamCommand.DefinitionTable);

                    WriteParameters(
                        parameters: memoryStream,
                        data: binaryData);
                }

                // Channel numbering starts at zero here and is incremented before first use.
                int channelIndex = 0;

                foreach (AdauBasedChannel channel in this.Channels)
                {
                    // channelIndex counts from 1 in enumeration order and names the channel for
                    // mute, gain, delay and output filter commands. The limiter, damping and
                    // pilot-tone blocks use channel.Index + 1 instead.
                    channelIndex++;

                    var channelId = (ChannelIdentifier)(byte)channelIndex;

                    // Mute is written separately only for meter channels when AutoKinelli is set;
                    // otherwise the output gain command below carries the mute.
                    if (this.AutoKinelli && channel is AdauBasedChannelMeter)
                    {
                        var memoryStream = new MemoryStream();
                        var muteParamCommand = new SetMuteDspParameters(
                            module: (uint)this.Index,
                            channel: channelId,
                            mute_: ((AdauBasedChannelMeter)channel).Mute.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetMuteDspParameters(
                            command: muteParamCommand,
                            memoryStream: memoryStream,
                            definitionTable: muteParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    if (channel.OutputEqualizer.Gain.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        var gainParamCommand = new SetOutputGainDspParameters(
                            module: (uint)this.Index,
                            channel: channelId,
                            gain: channel.OutputEqualizer.Gain.EditableState,
                            phaseReverse: channel.OutputEqualizer.PhaseReverse.EditableState,
                            mute: channel.OutputEqualizer.Mute.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetGainDspParameters(
                            command: gainParamCommand,
                            memoryStream: memoryStream,
                            definitionTable: gainParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    if (channel.OutputEqualizer.Delay.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        var delayParamCommand = new SetOutputDelayDspParameters(
                            module: (uint)this.Index,
                            channel: channelId,
                            miliseconds: channel.OutputEqualizer.Delay.EditableState,
                            adauDspType: this.Device.AdauDspType,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetDelayDspParameters(
                            command: delayParamCommand,
                            memoryStream: memoryStream,
                            definitionTable: delayParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // layerIndex and the filter counters count items but are not used to address
                    // them.
                    int layerIndex = 0;

                    foreach (ILayer layer in channel.OutputEqualizer.Layers)
                    {
                        layerIndex++;

                        int parametricFilterIndex = 0;

                        // Parametric filters of each layer are written before its crossover
                        // filters. The filter's own Id, not its position, selects the target in
                        // the DSP.
                        foreach (OutputEqualizer.ParametricFilter filter in layer.Filters.OfType<OutputEqualizer.ParametricFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            var outputEqParamCommand = new SetOutputEqFilterDspParameters(
                                module: (uint)this.Index,
                                id: (byte)filter.Id,
                                channel: channelId,
                                enable_: filter.Enable.EditableState,
                                type: filter.Type.EditableState,
                                frequency: filter.Frequency.EditableState,
                                q: filter.Q.EditableState,
                                slope: filter.Slope.EditableState,
                                gain: filter.Gain.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetParametricFilterDspParameters(
                                    command: outputEqParamCommand,
                                    memoryStream: memoryStream,
                                    definitionTable: outputEqParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }

                        foreach (CrossoverFilter filter in layer.Filters.OfType<CrossoverFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            var xoverParamCommand = new SetXOverDspParameters(
                                module: (uint)this.Index,
                                channel: channelId,
                                enable_: filter.Enable.EditableState,
                                kind: filter.Kind,
                                alignment: filter.Alignment.EditableState,
                                frequency: filter.Frequency.EditableState,
                                slope: filter.Slope.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo,
                                filtersIndexes: filter.FiltersIndexes.GetEditableStatesArray<int>().Where(x => x != -1).ToArray());

                            AdauHelper.GetXoverFilterDspParameters(
                                command: xoverParamCommand,
                                memoryStream: memoryStream,
                                definitionTable: xoverParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    var rmsLimiter = channel.RMSLimiter;

                    // This cast requires the device model to be an AdauBasedModel; any other model
                    // throws InvalidCastException for every channel.
                    var powerModuleType = ((AdauBasedModel)this.Device.Model).PowerModule;

                    var adauDspType = this.Device.AdauDspType;

                    if (rmsLimiter.Exist)
                    {
                        // With frequency shaping, the limiter is written as the
                        // frequency-dependent variant followed by its shaping filters. Without it,
                        // the plain RMS limiter is written with settings adjusted per model.
                        if (rmsLimiter.FrequencyShaping.Exist)
                        {
                            var memoryStream = new MemoryStream();

                            // The frequency-dependent limiter takes the user enable and threshold
                            // directly, without model adjustment.
                            var command = new SetFdLimiterDspParameters(
                                    architecture: this.Architecture,
                                    module: (uint)this.Index,
                                    channel: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    puType: powerModuleType,
                                    enable_: rmsLimiter.Enable.EditableState,
                                    threshold: rmsLimiter.Threshold.EditableState,
                                    attackTime: rmsLimiter.AttackTime.EditableState,
                                    holdTime: rmsLimiter.HoldTime.EditableState,
                                    releaseTime: rmsLimiter.ReleaseTime.EditableState,
                                    definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetLimiterDspParameters(
                                command: command,
                                memoryStream: memoryStream,
                                definitionTable: command.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            int freqShapingFilterIndex = 0;

                            // Shaping filters are addressed by their own Id and the limiter's
                            // channel.
                            foreach (FreqShapeEqualizer.ParametricFilter filter in rmsLimiter.FrequencyShaping.Layer.Filters.OfType<FreqShapeEqualizer.ParametricFilter>())
                            {
                                freqShapingFilterIndex++;

                                memoryStream = new MemoryStream();

                                var freqShapingParamCommand = new SetFdLimiterFilterDspParameters(
                                    module: (uint)this.Index,
                                    id: (byte)filter.Id,
                                    channel: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    enable_: filter.Enable.EditableState,
                                    type: filter.Type.EditableState,
                                    frequency: filter.Frequency.EditableState,
                                    q: filter.Q.EditableState,
                                    slope: filter.Slope.EditableState,
                                    gain: filter.Gain.EditableState,
                                    definitionTableInfo: this.DefinitionTableInfo);

                                AdauHelper.GetParametricFilterDspParameters(
                                    command: freqShapingParamCommand,
                                    memoryStream: memoryStream,
                                    definitionTable: freqShapingParamCommand.DefinitionTable);

                                WriteParameters(memoryStream, binaryData);
                            }
                        }
                        else
                        {
                            var memoryStream = new MemoryStream();

                            // These initial values are always overwritten by the out arguments of
                            // GetSettings; they exist only so the variables are assigned.
                            bool enabled = rmsLimiter.Enable.EditableState;
                            double threshold = rmsLimiter.Threshold.EditableState;
                            // GetSettings may replace the user's enable and threshold with values
                            // depending on architecture, channel, threshold limits and model; only
                            // its outputs reach the command.
                            RMSLimiter.GetSettings(
                                this.Architecture,
                                (ChannelIdentifier)(byte)(channel.Index + 1),
                                rmsLimiter.Enable.EditableState,
                                rmsLimiter.Threshold.EditableState,
                                (NumericalChangeableStateDetails)rmsLimiter.Threshold.StateDetails,
                                this.Device.Model,
                                out enabled,
                                out threshold);

                            var command = new SetRmsLimiterDspParameters(
                                    architecture: this.Architecture,
                                    module: (uint)this.Index,
                                    channel: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    puType: powerModuleType,
                                    enable_: enabled,
                                    threshold: threshold,
                                    attackTime: rmsLimiter.AttackTime.EditableState,
                                    holdTime: rmsLimiter.HoldTime.EditableState,
                                    releaseTime: rmsLimiter.ReleaseTime.EditableState,
                                    definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetLimiterDspParameters(
                                command: command,
                                memoryStream: memoryStream,
                                definitionTable: command.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    var peakLimiter = channel.PeakLimiter;

                    if (peakLimiter.Exist)
                    {
                        // As with the RMS limiter, these values are replaced by the outputs of
                        // GetSettings before use.
                        bool enabled = peakLimiter.Enable.EditableState;
                        double threshold = peakLimiter.Threshold.EditableState;
                        double holdTime = peakLimiter.HoldTime.EditableState;
                        double releaseTime = peakLimiter.ReleaseTime.EditableState;

                        PeakLimiter.GetSettings(
                            this.Architecture,
                            (ChannelIdentifier)(byte)(channel.Index + 1),
                            peakLimiter.Enable.EditableState,
                            peakLimiter.Threshold.EditableState,
                            peakLimiter.HoldTime.EditableState,
                            peakLimiter.ReleaseTime.EditableState,
                            (NumericalChangeableStateDetails)peakLimiter.Threshold.StateDetails,
                            this.Device.Model,
                            out enabled,
                            out threshold,
                            out holdTime,
                            out releaseTime);

                        var memoryStream = new MemoryStream();

                        var command = new SetPeakLimiterDspParameters(
                                    architecture: this.Architecture,
                                    module: (uint)this.Index,
                                    channel: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    puType: powerModuleType,
                                    enable_: enabled,
                                    threshold: threshold,
                                    holdTime: holdTime,
                                    releaseTime: releaseTime,
                                    definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetLimiterDspParameters(
                            command: command,
                            memoryStream: memoryStream,
                            definitionTable: command.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    var dampingController = channel.DampingController;

                    if (dampingController.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        // The stored damping factor is multiplied by a model-specific scale before
                        // it is sent, so the same preset value yields different DSP values on
                        // different models.
                        var scaleFactor = DampingController.GetScaleFactor(this.Device.Model);

                        var command = new SetDampingDspParameters(
                            module: (uint)this.Index,
                            channel: (ChannelIdentifier)(byte)(channel.Index + 1),
                            dampingValue: dampingController.DampingFactor.EditableState * scaleFactor,
                            enable_: dampingController.Enabled.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetDampingDspParameters(
                            command: command,
                            memoryStream: memoryStream,
                            definitionTable: command.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // Input routing and pilot-tone data are written only for this device type.
                    if (this.Device is OttoCanaliAmp)
                    {
                        var memoryStream = new MemoryStream();

                        var command = new SetInputSourceDspParameters(
                            module: (uint)this.Index,
                            inputSource: InputRouting.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetSourceRoutingDspParameters(command, memoryStream, command.DefinitionTable);
                        WriteParameters(memoryStream, binaryData);

                        // Pilot-tone supervision and input routing are written for every channel
                        // of this device type. The routing command does not depend on the channel,
                        // so the same values are written once per channel.
                        int gpioControllerIndex = ((OttoCanaliAmp)this.Device).GetGpioControllerIndex((uint)this.Index, ChannelIdentifier.One);

                        // The controllers for one module are consecutive: the index of channel One
                        // for this module plus the zero-based channel index selects this channel's
                        // controller.
                        var gpioController = ((OttoCanaliAmp)this.Device).GpioControllers[gpioControllerIndex + channel.Index];

                        var gpioChannelId = (ChannelIdentifier)(byte)(channel.Index + 1);

                        // The input alarm enable decides whether the user limits or the default
                        // range are written.
                        bool setToneInputAlarmThresholds = gpioController.ToneInputAlarmEnable.EditableState;

                        // When the input tone alarm is off, the thresholds fall back to the widest
                        // range written here, 0 to 10, instead of the user minimum and maximum.
                        double toneInputAlarmThresholdLow = setToneInputAlarmThresholds ? gpioController.ToneInputAmplitudeMinimum.EditableState : 0.0;
                        double toneInputAlarmThresholdHigh = setToneInputAlarmThresholds ? gpioController.ToneInputAmplitudeMaximum.EditableState : 10.0;

                        // Vin Threshold Low
                        var vinThresholdLowCommand = new SetPtDetectVinThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTableInfo: this.DefinitionTableInfo);

                        // A new stream is used for each threshold so the previous command's bytes
                        // are not written again.
                        memoryStream = new MemoryStream();
                        AdauHelper.GetPtDetectThDspParameters(
                            command: vinThresholdLowCommand,
                            memoryStream: memoryStream,
                            definitionTable: vinThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vin Threshold High
                        var vinThresholdHighCommand = new SetPtDetectVinThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTableInfo: this.DefinitionTableInfo);

                        memoryStream = new MemoryStream();
                        AdauHelper.GetPtDetectThDspParameters(
                            command: vinThresholdHighCommand,
                            memoryStream: memoryStream,
                            definitionTable: vinThresholdHighCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vin Filter
                        var vinFilterCommand = new SetPtDetectVinFilterDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            frequency: gpioController.ToneInputFrequency.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            command: vinFilterCommand,
                            memoryStream: memoryStream,
                            definitionTable: vinFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Ch 1 Only: Vout Enable / Gain / Freq
                        memoryStream = new MemoryStream();
                        // The tone generator exists once per module, so its enable, gain and
                        // frequency are written only while handling channel One.
                        if (gpioChannelId == ChannelIdentifier.One)
                        {
                            var toneGeneratorEnableCommand = new SetPtDetectTgEnableDspParameters(
                                module: (uint)this.Index,
                                enable_: gpioController.ToneOutputEnable.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                command: toneGeneratorEnableCommand,
                                memoryStream: memoryStream,
                                definitionTable: toneGeneratorEnableCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            memoryStream = new MemoryStream();
                            var toneGeneratorGainCommand = new SetPtDetectTgGainDspParameters(
                                module: (uint)this.Index,
                                gain: gpioController.ToneOutputAmplitude.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                command: toneGeneratorGainCommand,
                                memoryStream: memoryStream,
                                definitionTable: toneGeneratorGainCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            memoryStream = new MemoryStream();
                            var toneGeneratorFreqCommand = new SetPtDetectTgFreqDspParameters(
                                module: (uint)this.Index,
                                freq: gpioController.ToneOutputFrequency.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                command: toneGeneratorFreqCommand,
                                memoryStream: memoryStream,
                                definitionTable: toneGeneratorFreqCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            memoryStream = new MemoryStream();
                        }

                        // Vout Filter
                        var voutFilterCommand = new SetPtDetectVoutFilterDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            freq: gpioController.ToneOutputFrequency.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            command: voutFilterCommand,
                            memoryStream: memoryStream,
                            definitionTable: voutFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Iout Filter
                        memoryStream = new MemoryStream();
                        var ioutFilterCommand = new SetPtDetectIoutFilterDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            frequency: gpioController.ToneOutputFrequency.EditableState,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            command: ioutFilterCommand,
                            memoryStream: memoryStream,
                            definitionTable: ioutFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vout Threshold Low
                        memoryStream = new MemoryStream();
                        // The output alarm enable controls the output voltage thresholds.
                        bool setToneOutputAlarmThresholds = gpioController.ToneOutputAlarmEnable.EditableState;

                        // These variables are reused for the output tone thresholds. When the
                        // alarm is off, the range is 0 to 50 here rather than 0 to 10 as for the
                        // input.
                        toneInputAlarmThresholdLow = setToneOutputAlarmThresholds ? gpioController.ToneOutputAmplitudeMinimum.EditableState : 0.0;
                        toneInputAlarmThresholdHigh = setToneOutputAlarmThresholds ? gpioController.ToneOutputAmplitudeMaximum.EditableState : 50.0;

                        var voutThresholdLowCommand = new SetPtDetectVoutThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            command: voutThresholdLowCommand,
                            memoryStream: memoryStream,
                            definitionTable: voutThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vout Threshold High
                        memoryStream = new MemoryStream();
                        var voutThresholdHighCommand = new SetPtDetectVoutThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            command: voutThresholdHighCommand,
                            memoryStream: memoryStream,
                            definitionTable: voutThresholdHighCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Iout Threshold Low / High
                        memoryStream = new MemoryStream();
                        // The load impedance alarm enable controls the current thresholds.
                        bool setLoadImpedanceThresholds = gpioController.LoadImpedanceAlarmEnable.EditableState;

                        // Current thresholds are the tone output amplitude divided by the load
                        // impedance limits. The highest impedance gives the low current threshold
                        // and the lowest impedance gives the high one. For example, amplitude 10
                        // with limits 2 and 8 gives a low threshold of 1.25 and a high threshold
                        // of 5. A zero impedance limit yields an infinite double, not an
                        // exception.
                        toneInputAlarmThresholdLow = setLoadImpedanceThresholds ? gpioController.ToneOutputAmplitude.EditableState / gpioController.LoadImpedenceMaximum.EditableState : 0.0;
                        toneInputAlarmThresholdHigh = setLoadImpedanceThresholds ? gpioController.ToneOutputAmplitude.EditableState / gpioController.LoadImpedenceMinimum.EditableState : 20.0;

                        // Threshold High
                        var ioutThresholdHighCommand = new SetPtDetectIoutThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            command: ioutThresholdHighCommand,
                            memoryStream: memoryStream,
                            definitionTable: ioutThresholdHighCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Threshold Low
                        memoryStream = new MemoryStream();
                        var ioutThresholdLowCommand = new SetPtDetectIoutThDspParameters(
                            module: (uint)this.Index,
                            channel: gpioChannelId,
                            thresholdType: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            command: ioutThresholdLowCommand,
                            memoryStream: memoryStream,
                            definitionTable: ioutThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }
                }

                int inputEqIndex = 0;

                // Input equalizers are handled after all output channels, each with its filters,
                // then gain, then delay.
                foreach (AdauBasedInputEqualizer inputEqualizer in this.InputEqualizers)
                {
                    inputEqIndex++;

                    // With one input equalizer or none, channel One is always used whatever that
                    // equalizer's Index is. With several, the channel number is Index + 1, so
                    // equalizer 0 maps to One and equalizer 2 to Three.
                    int channelOffset1 = this.InputEqualizers.Count <= 1 ? 1 : inputEqualizer.Index + 1;

                    var channelId = (ChannelIdentifier)(byte)channelOffset1;

                    foreach (ILayer inputEqualizerLayer in inputEqualizer.Layers)
                    {
                        int parametricFilterIndex = 0;

                        // Input filters are also addressed by their own Id on the channel chosen
                        // above.
                        foreach (InputEqualizer.ParametricFilter filter in inputEqualizerLayer.Filters.OfType<InputEqualizer.ParametricFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            var gainParamCommand = new SetInputEqFilterDspParameters(
                                module: (uint)this.Index,
                                id: (byte)filter.Id,
                                channel: channelId,
                                enable_: filter.Enable.EditableState,
                                type: filter.Type.EditableState,
                                frequency: filter.Frequency.EditableState,
                                q: filter.Q.EditableState,
                                slope: filter.Slope.EditableState,
                                gain: filter.Gain.EditableState,
                                definitionTableInfo: this.DefinitionTableInfo);

                            AdauHelper.GetParametricFilterDspParameters(
                                command: gainParamCommand,
                                memoryStream: memoryStream,
                                definitionTable: gainParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    if (inputEqualizer.Gain.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        double gainValue = inputEqualizer.Gain.EditableState;
                        bool mute = inputEqualizer.Mute.EditableState;

                        // When group parameters are not to be considered, a remoteable gain writes
                        // its base value and the mute its base state, leaving out the group
                        // contribution. Phase reverse always takes the editable state.
                        if (!considerGroupParams && inputEqualizer.Gain is RemoteableMultiComponent<double>)
                        {
                            gainValue = (inputEqualizer.Gain as RemoteableMultiComponent<double>).BaseEditableState;
                            mute = inputEqualizer.Mute.BaseEditableState;
                        }

                        var gainParamCommand = new SetInputGainDspParameters(
                            module: (uint)this.Index,
                            channel: channelId,
                            gain: gainValue,
                            phaseReverse: inputEqualizer.PhaseReverse.EditableState,
                            mute: mute,
                            definitionTableInfo: this.DefinitionTableInfo);

                        AdauHelper.GetGainDspParameters(
                            command: gainParamCommand,
                            memoryStream: memoryStream,
                            definitionTable: gainParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    if (inputEqualizer.Delay.Exist)
                    {
                        var memoryStream = new MemoryStream();
                        double leftMillis, rightMillis;

                        // Input delay comes from GetHighDspDelayValues as separate left and right
                        // times for this equalizer's Index; the editable Delay value itself is not
                        // read here.
                        this.GetHighDspDelayValues(inputEqualizer.Index, -1.0, out leftMillis, out rightMillis);

                        var delayParamCommand = new SetInputDelayDspParameters(
                            module: (uint)this.Index,
                            channel: channelId,
                            leftmilliseconds: leftMillis,
                            rightmilliseconds: rightMillis,
                            adauDspType: this.Device.AdauDspType,
                            definitionTableInfo: this.DefinitionTableInfo);

                        // A non-zero DSP type writes the delay block straight to the fixed offset
                        // 581. Type 0 goes through the definition table like the other parameters.
                        if (this.Device.AdauDspType != 0)
                        {
                            var data = AdauHelper.GetHighDspDelayDspParams(
                                command: delayParamCommand);

                            this.WriteData(binaryData, 581, data);
                        }
                        else
                        {
                            AdauHelper.GetDelayDspParameters(
                                command: delayParamCommand,
                                memoryStream: memoryStream,
                                definitionTable: delayParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }
                }

                // Locking data is written at the fixed offset 160, after all DSP parameters and
                // before the name.
                var lockingData = this.GetLockingData();
                this.WriteData(binaryData, 160, lockingData.Data.ToArray());

                // The name is padded with spaces to at least 30 characters before it is written; a
                // longer name is not shortened by PadRight. It is the remote state, not the
                // editable state, that goes into the image.
                this.UpdatePresetNameInBinary(binaryData, this.ActivePresetName.RemoteState.PadRight(30, ' '));
                // The checksum is computed last, after every other write, so that it covers the
                // final bytes; any write added below this call would leave the stored checksum out
                // of step with the data.
                this.UpdateCRCInBinary(binaryData);
            }

            return binaryData;
        }
    }
}

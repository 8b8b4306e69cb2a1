/*
 * Builds the binary image of the module's active preset: it copies the stored editable bytes and
 * writes current settings over them, one block per DSP feature that exists. GetUpdatedBinaryData
 * refreshes and encodes the UI parameters, then writes the mono mix, then each channel's output
 * processing, limiters, damping and device-specific tone detection, and then each input equalizer.
 * Almost every feature follows the same pattern: build a Set…DspParameters command from editable
 * states and the shared DefinitionTableInfo, let an AdauHelper method serialize it into a new
 * MemoryStream, and pass that stream with the shared buffer to WriteParameters. Locking data, the
 * padded preset name and the CRC are written last, in that order.
 */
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
    using ILayer = DalroVio.Audio.Common.Equalizers.Interfaces.ILayer;

    public partial class AdauBasedModule : FeatureableDynamicComponentContainer, IFirmwareVersionsAwareComponentContainer, ISupportChannelsLinking, ISupportCurrentPresetId, IModule
    {
        /// <summary>
        /// Returns a patched copy of the active preset bytes, so the stored preset state is left as
        /// it was. considerGroupParams is forwarded to the UI parameter refresh. It also decides
        /// whether input gain and mute use their editable values or their base values.
        /// </summary>
        public byte[] GetUpdatedBinaryData(
            StatusOperation operation,
            bool considerGroupParams)
        {
            // The new array has exactly the length of EditableState, and the copy fills it before
            // any patching. ActivePresetData.EditableState therefore keeps its old contents, while
            // every later write goes to binaryData.
            var binaryData = new byte[ActivePresetData.EditableState.Length];
            this.ActivePresetData.EditableState.CopyTo(
                array: binaryData,
                index: 0);

            // An empty preset state skips all patching, including the name and CRC updates, and
            // the empty array is returned as it is.
            if (binaryData.Length > 0)
            {
                // The UI parameters are refreshed from the current component states before Encode
                // is called, so the encoded block reflects the same considerGroupParams choice as
                // the DSP blocks below.
                this.GetUpdatedUiParameters(considerGroupParams: considerGroupParams);
                var uiData = this.UiParameters.Encode();

                // Unlike the DSP command blocks, the UI parameter bytes go to a fixed offset taken
                // from Addresses, through WriteData rather than WriteParameters.
                this.WriteData(binaryData, (int)Addresses.UiParametersOFFS, uiData);

                // The mono mix is a module-wide setting. It is written once, before the
                // per-channel loop, and only when the feature exists on this module.
                if (this.MonoMix.Exist)
                {
                    // Each command gets its own new stream, so the stream passed to
                    // WriteParameters holds only that one command's serialized parameters.
                    var memoryStream = new MemoryStream();

                    var setMonoMixDspParamCommand = new SetMonoMixDspParameters(
                        moduleId: (uint)this.Index,
                        enable: this.MonoMix.EditableState,
                        definitionTable: this.DefinitionTableInfo);

                    AdauHelper.GetMonoMixDspParameters(
                        cmd: setMonoMixDspParamCommand,
                        stream: memoryStream,
                        defTable: setMonoMixDspParamCommand.DefinitionTable);

                    WriteParameters(
                        stream: memoryStream,
                        destination: binaryData);
                }

                // channelIndex is incremented at the top of each pass, so the first channel maps
                // to ChannelIdentifier value 1, the second to 2, and so on. This counter-based
                // identifier is used for the mute, output gain, output delay, output EQ and
                // crossover blocks.
                int channelIndex = 0;

                foreach (AdauBasedChannel channel in this.Channels)
                {
                    channelIndex++;

                    var channelId = (ChannelIdentifier)(byte)channelIndex;

                    // The mute block is written only when AutoKinelli is set and this particular
                    // channel is an AdauBasedChannelMeter. Other channels of the same module skip
                    // it.
                    if (this.AutoKinelli && channel is AdauBasedChannelMeter)
                    {
                        var memoryStream = new MemoryStream();
                        var muteParamCommand = new SetMuteDspParameters(
                            moduleId: (uint)this.Index,
                            channelId: channelId,
                            value: ((AdauBasedChannelMeter)channel).Mute.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetMuteDspParameters(
                            cmd: muteParamCommand,
                            stream: memoryStream,
                            defTable: muteParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // Gain, phase reverse and mute travel in one command. The whole block
                    // therefore depends only on Gain.Exist, even though PhaseReverse and Mute are
                    // read too.
                    if (channel.OutputEqualizer.Gain.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        var gainParamCommand = new SetOutputGainDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: channelId,
                            gain: channel.OutputEqualizer.Gain.EditableState,
                            phaseReverse: channel.OutputEqualizer.PhaseReverse.EditableState,
                            mute: channel.OutputEqualizer.Mute.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetGainDspParameters(
                            cmd: gainParamCommand,
                            stream: memoryStream,
                            defTable: gainParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // The delay command also receives the device's AdauDspType, so the same
                    // editable delay value can be serialized differently on different DSP types.
                    if (channel.OutputEqualizer.Delay.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        var delayParamCommand = new SetOutputDelayDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: channelId,
                            delay: channel.OutputEqualizer.Delay.EditableState,
                            adauDspType: this.Device.AdauDspType,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetDelayDspParameters(
                            cmd: delayParamCommand,
                            stream: memoryStream,
                            defTable: delayParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    int layerIndex = 0;

                    // Every layer of the output equalizer is visited. Within a layer, all
                    // parametric filters are written first and all crossover filters second, each
                    // filter as its own block.
                    foreach (ILayer layer in channel.OutputEqualizer.Layers)
                    {
                        layerIndex++;

                        int parametricFilterIndex = 0;

                        foreach (OutputEqualizer.ParametricFilter filter in layer.Filters.OfType<OutputEqualizer.ParametricFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            // The index given to the command is filter.Id cast to a byte, not a
                            // loop counter. The cast wraps in unchecked arithmetic, so an Id of
                            // 257 would be sent as 1.
                            var outputEqParamCommand = new SetOutputEqFilterDspParameters(
                                moduleId: (uint)this.Index,
                                index: (byte)filter.Id,
                                channelIdentifier: channelId,
                                enable: filter.Enable.EditableState,
                                type: filter.Type.EditableState,
                                frequency: filter.Frequency.EditableState,
                                q: filter.Q.EditableState,
                                slope: filter.Slope.EditableState,
                                gain: filter.Gain.EditableState,
                                definitionTable: this.DefinitionTableInfo);

                            // Output EQ filters use the same parametric-filter serializer as the
                            // input EQ, frequency-shaping and tone-detect filters; the command
                            // type and DefinitionTable carry the difference.
                            AdauHelper.GetParametricFilterDspParameters(
                                    cmd: outputEqParamCommand,
                                    stream: memoryStream,
                                    defTable: outputEqParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }

                        foreach (CrossoverFilter filter in layer.Filters.OfType<CrossoverFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            // A crossover command takes no single filter index. Instead it
                            // receives the editable FiltersIndexes with every -1 entry removed, so
                            // [4, -1, 5, -1] is passed as [4, 5].
                            var xoverParamCommand = new SetXOverDspParameters(
                                moduleId: (uint)this.Index,
                                channelIdentifier: channelId,
                                enable: filter.Enable.EditableState,
                                kind: filter.Kind,
                                alignment: filter.Alignment.EditableState,
                                frequency: filter.Frequency.EditableState,
                                slope: filter.Slope.EditableState,
                                definitionTable: this.DefinitionTableInfo,
                                indexes: filter.FiltersIndexes.GetEditableStatesArray<int>().Where(x => x != -1).ToArray());

                            AdauHelper.GetXoverFilterDspParameters(
                                cmd: xoverParamCommand,
                                stream: memoryStream,
                                defTable: xoverParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    var rmsLimiter = channel.RMSLimiter;

                    // Device.Model is cast directly to AdauBasedModel. Any other model type throws
                    // InvalidCastException here for every channel, whether or not a limiter
                    // exists.
                    var powerModuleType = ((AdauBasedModel)this.Device.Model).PowerModule;

                    var adauDspType = this.Device.AdauDspType;

                    // The limiter, damping and tone-detect blocks build their identifier from
                    // channel.Index + 1, not from channelIndex, so a channel with Index 0 is sent
                    // as ChannelIdentifier value 1.
                    if (rmsLimiter.Exist)
                    {
                        // With frequency shaping present, a frequency-dependent limiter block is
                        // written, followed by one block per shaping filter. Without it, a plain
                        // RMS limiter block is written instead.
                        if (rmsLimiter.FrequencyShaping.Exist)
                        {
                            var memoryStream = new MemoryStream();

                            var command = new SetFdLimiterDspParameters(
                                    config: this.Architecture,
                                    moduleId: (uint)this.Index,
                                    channelIdentifier: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    powerModule: powerModuleType,
                                    enable: rmsLimiter.Enable.EditableState,
                                    threshold: rmsLimiter.Threshold.EditableState,
                                    attackTime: rmsLimiter.AttackTime.EditableState,
                                    holdTime: rmsLimiter.HoldTime.EditableState,
                                    releaseTime: rmsLimiter.ReleaseTime.EditableState,
                                    definitionTable: this.DefinitionTableInfo);

                            // Both limiter variants and the peak limiter go through
                            // GetLimiterDspParameters; the concrete command type decides what gets
                            // serialized.
                            AdauHelper.GetLimiterDspParameters(
                                cmd: command,
                                stream: memoryStream,
                                defTable: command.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            int freqShapingFilterIndex = 0;

                            // Only the single Layer of FrequencyShaping is read, and only the
                            // FreqShapeEqualizer.ParametricFilter entries in it are written.
                            foreach (FreqShapeEqualizer.ParametricFilter filter in rmsLimiter.FrequencyShaping.Layer.Filters.OfType<FreqShapeEqualizer.ParametricFilter>())
                            {
                                freqShapingFilterIndex++;

                                // A new stream is created for each filter, so each filter block is
                                // serialized apart from the limiter block that was already written
                                // from the previous stream.
                                memoryStream = new MemoryStream();

                                var freqShapingParamCommand = new SetFdLimiterFilterDspParameters(
                                    moduleId: (uint)this.Index,
                                    index: (byte)filter.Id,
                                    channelIdentifier: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    enable: filter.Enable.EditableState,
                                    type: filter.Type.EditableState,
                                    frequency: filter.Frequency.EditableState,
                                    q: filter.Q.EditableState,
                                    slope: filter.Slope.EditableState,
                                    gain: filter.Gain.EditableState,
                                    definitionTable: this.DefinitionTableInfo);

                                AdauHelper.GetParametricFilterDspParameters(
                                    cmd: freqShapingParamCommand,
                                    stream: memoryStream,
                                    defTable: freqShapingParamCommand.DefinitionTable);

                                WriteParameters(memoryStream, binaryData);
                            }
                        }
                        else
                        {
                            var memoryStream = new MemoryStream();

                            // These initial values never reach the command. As out arguments, they
                            // must be assigned by GetSettings, which derives them from the
                            // editable enable and threshold, the threshold's StateDetails, the
                            // channel and the device model.
                            bool enabled = rmsLimiter.Enable.EditableState;
                            double threshold = rmsLimiter.Threshold.EditableState;
                            RMSLimiter.GetSettings(
                                this.Architecture,
                                (ChannelIdentifier)(byte)(channel.Index + 1),
                                rmsLimiter.Enable.EditableState,
                                rmsLimiter.Threshold.EditableState,
                                rmsLimiter.Threshold.StateDetails,
                                this.Device.Model,
                                out enabled,
                                out threshold);

                            var command = new SetRmsLimiterDspParameters(
                                    config: this.Architecture,
                                    moduleId: (uint)this.Index,
                                    channelIdentifier: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    powerModule: powerModuleType,
                                    enable: enabled,
                                    threshold: threshold,
                                    attackTime: rmsLimiter.AttackTime.EditableState,
                                    holdTime: rmsLimiter.HoldTime.EditableState,
                                    releaseTime: rmsLimiter.ReleaseTime.EditableState,
                                    definitionTable: this.DefinitionTableInfo);

                            // The stream here holds only the plain RMS limiter block; no shaping
                            // filter blocks follow on this branch.
                            AdauHelper.GetLimiterDspParameters(
                                cmd: command,
                                stream: memoryStream,
                                defTable: command.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    var peakLimiter = channel.PeakLimiter;

                    if (peakLimiter.Exist)
                    {
                        // As with the RMS limiter, these four locals are overwritten by the out
                        // arguments of PeakLimiter.GetSettings. The command receives the adjusted
                        // enable, threshold, hold and release values, not the raw editable ones.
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
                            peakLimiter.Threshold.StateDetails,
                            this.Device.Model,
                            out enabled,
                            out threshold,
                            out holdTime,
                            out releaseTime);

                        var memoryStream = new MemoryStream();

                        var command = new SetPeakLimiterDspParameters(
                                    config: this.Architecture,
                                    moduleId: (uint)this.Index,
                                    channelIdentifier: (ChannelIdentifier)(byte)(channel.Index + 1),
                                    adauDspType: adauDspType,
                                    powerModule: powerModuleType,
                                    enable: enabled,
                                    threshold: threshold,
                                    holdTime: holdTime,
                                    releaseTime: releaseTime,
                                    definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetLimiterDspParameters(
                            cmd: command,
                            stream: memoryStream,
                            defTable: command.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    var dampingController = channel.DampingController;

                    // Damping is written only when the controller exists. The sent factor is the
                    // editable value scaled for the model.
                    if (dampingController.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        // The scale factor depends only on the device model. For example, an
                        // editable factor of 4.0 with a scale of 0.5 is sent as 2.0.
                        var scaleFactor = DampingController.GetScaleFactor(this.Device.Model);

                        var command = new SetDampingDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: (ChannelIdentifier)(byte)(channel.Index + 1),
                            dampingFactor: dampingController.DampingFactor.EditableState * scaleFactor,
                            enabled: dampingController.Enabled.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetDampingDspParameters(
                            cmd: command,
                            stream: memoryStream,
                            defTable: command.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // On an OttoCanaliAmp, each channel also gets source routing and
                    // tone-detection blocks. Other devices skip this whole section.
                    if (this.Device is OttoCanaliAmp)
                    {
                        var memoryStream = new MemoryStream();

                        var command = new SetInputSourceDspParameters(
                            moduleId: (uint)this.Index,
                            sourceRouting: InputRouting.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        // InputRouting is module-level, so this same routing block is serialized
                        // and written again on every channel pass.
                        AdauHelper.GetSourceRoutingDspParameters(command, memoryStream, command.DefinitionTable);
                        WriteParameters(memoryStream, binaryData);

                        // This is the GPIO controller index that belongs to channel One of this
                        // module. Adding channel.Index selects the channel's own controller, so a
                        // base of 8 and a channel Index of 1 select controller 9.
                        int gpioControllerIndex = ((OttoCanaliAmp)this.Device).GetGpioControllerIndex((uint)this.Index, ChannelIdentifier.One);

                        var gpioController = ((OttoCanaliAmp)this.Device).GpioControllers[gpioControllerIndex + channel.Index];

                        var gpioChannelId = (ChannelIdentifier)(byte)(channel.Index + 1);

                        bool setToneInputAlarmThresholds = gpioController.ToneInputAlarmEnable.EditableState;

                        // When the tone input alarm is off, the thresholds fall back to 0.0 and
                        // 10.0, so the low and high blocks are still written. When it is on, the
                        // configured minimum and maximum input amplitudes are used.
                        double toneInputAlarmThresholdLow = setToneInputAlarmThresholds ? gpioController.ToneInputAmplitudeMinimum.EditableState : 0.0;
                        double toneInputAlarmThresholdHigh = setToneInputAlarmThresholds ? gpioController.ToneInputAmplitudeMaximum.EditableState : 10.0;

                        // Vin Threshold Low
                        var vinThresholdLowCommand = new SetPtDetectVinThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTable: this.DefinitionTableInfo);

                        // The low and high Vin threshold blocks use the same serializer and differ
                        // only in ThresholdType.
                        memoryStream = new MemoryStream();
                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: vinThresholdLowCommand,
                            stream: memoryStream,
                            defTable: vinThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vin Threshold High
                        var vinThresholdHighCommand = new SetPtDetectVinThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTable: this.DefinitionTableInfo);

                        memoryStream = new MemoryStream();
                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: vinThresholdHighCommand,
                            stream: memoryStream,
                            defTable: vinThresholdHighCommand.DefinitionTable);

                        // The Vin threshold high block is written here. The Vin filter below is
                        // built from the tone input frequency.
                        WriteParameters(memoryStream, binaryData);

                        // Vin Filter
                        var vinFilterCommand = new SetPtDetectVinFilterDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            frequency: gpioController.ToneInputFrequency.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            cmd: vinFilterCommand,
                            stream: memoryStream,
                            defTable: vinFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Ch 1 Only: Vout Enable / Gain / Freq
                        memoryStream = new MemoryStream();
                        // Tone generator enable, gain and frequency carry no channel identifier.
                        // They are written only on the pass for channel One, which is
                        // channel.Index 0.
                        if (gpioChannelId == ChannelIdentifier.One)
                        {
                            var toneGeneratorEnableCommand = new SetPtDetectTgEnableDspParameters(
                                moduleId: (uint)this.Index,
                                enable: gpioController.ToneOutputEnable.EditableState,
                                definitionTable: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                cmd: toneGeneratorEnableCommand,
                                stream: memoryStream,
                                defTable: toneGeneratorEnableCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            memoryStream = new MemoryStream();
                            var toneGeneratorGainCommand = new SetPtDetectTgGainDspParameters(
                                moduleId: (uint)this.Index,
                                gain: gpioController.ToneOutputAmplitude.EditableState,
                                definitionTable: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                cmd: toneGeneratorGainCommand,
                                stream: memoryStream,
                                defTable: toneGeneratorGainCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            memoryStream = new MemoryStream();
                            var toneGeneratorFreqCommand = new SetPtDetectTgFreqDspParameters(
                                moduleId: (uint)this.Index,
                                frequency: gpioController.ToneOutputFrequency.EditableState,
                                definitionTable: this.DefinitionTableInfo);

                            AdauHelper.GetPtDetectToneGeneratorDspParameters(
                                cmd: toneGeneratorFreqCommand,
                                stream: memoryStream,
                                defTable: toneGeneratorFreqCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);

                            // A new stream is opened after the generator blocks for the Vout
                            // filter that follows. On other channels, the stream created before
                            // the check is still unused at that point.
                            memoryStream = new MemoryStream();
                        }

                        // Vout Filter
                        var voutFilterCommand = new SetPtDetectVoutFilterDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            frequency: gpioController.ToneOutputFrequency.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            cmd: voutFilterCommand,
                            stream: memoryStream,
                            defTable: voutFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Iout Filter
                        memoryStream = new MemoryStream();
                        var ioutFilterCommand = new SetPtDetectIoutFilterDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            frequency: gpioController.ToneOutputFrequency.EditableState,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetParametricFilterDspParameters(
                            cmd: ioutFilterCommand,
                            stream: memoryStream,
                            defTable: ioutFilterCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vout Threshold Low
                        memoryStream = new MemoryStream();
                        // The two threshold locals are reused from here on. Despite their names,
                        // they now hold output voltage limits, which default to 0.0 and 50.0 when
                        // the output alarm is off.
                        bool setToneOutputAlarmThresholds = gpioController.ToneOutputAlarmEnable.EditableState;

                        toneInputAlarmThresholdLow = setToneOutputAlarmThresholds ? gpioController.ToneOutputAmplitudeMinimum.EditableState : 0.0;
                        toneInputAlarmThresholdHigh = setToneOutputAlarmThresholds ? gpioController.ToneOutputAmplitudeMaximum.EditableState : 50.0;

                        var voutThresholdLowCommand = new SetPtDetectVoutThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: voutThresholdLowCommand,
                            stream: memoryStream,
                            defTable: voutThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Vout Threshold High
                        memoryStream = new MemoryStream();
                        var voutThresholdHighCommand = new SetPtDetectVoutThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: voutThresholdHighCommand,
                            stream: memoryStream,
                            defTable: voutThresholdHighCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Iout Threshold Low / High
                        memoryStream = new MemoryStream();
                        bool setLoadImpedanceThresholds = gpioController.LoadImpedanceAlarmEnable.EditableState;

                        // Current limits are derived as output amplitude divided by impedance, so
                        // the low limit uses the maximum impedance and the high limit the minimum.
                        // For example, an amplitude of 10 with impedances of 20 and 4 gives limits
                        // of 0.5 and 2.5. When the alarm is off, the limits are 0.0 and 20.0. A
                        // zero impedance yields infinity under double division.
                        toneInputAlarmThresholdLow = setLoadImpedanceThresholds ? gpioController.ToneOutputAmplitude.EditableState / gpioController.LoadImpedenceMaximum.EditableState : 0.0;
                        toneInputAlarmThresholdHigh = setLoadImpedanceThresholds ? gpioController.ToneOutputAmplitude.EditableState / gpioController.LoadImpedenceMinimum.EditableState : 20.0;

                        // Threshold High
                        var ioutThresholdHighCommand = new SetPtDetectIoutThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.High,
                            threshold: toneInputAlarmThresholdHigh,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: ioutThresholdHighCommand,
                            stream: memoryStream,
                            defTable: ioutThresholdHighCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);

                        // Threshold Low
                        memoryStream = new MemoryStream();
                        var ioutThresholdLowCommand = new SetPtDetectIoutThDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: gpioChannelId,
                            type: ThresholdType.Low,
                            threshold: toneInputAlarmThresholdLow,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetPtDetectThDspParameters(
                            cmd: ioutThresholdLowCommand,
                            stream: memoryStream,
                            defTable: ioutThresholdLowCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }
                }

                // Input equalizers are written only after every channel block, so their blocks
                // follow all output-side writes.
                int inputEqIndex = 0;

                foreach (AdauBasedInputEqualizer inputEqualizer in this.InputEqualizers)
                {
                    inputEqIndex++;

                    // With zero or one input equalizer, the block always uses channel One,
                    // whatever its Index. With more, the channel is Index + 1, so Index 2 of three
                    // equalizers maps to Three.
                    int channelOffset1 = this.InputEqualizers.Count <= 1 ? 1 : inputEqualizer.Index + 1;

                    var channelId = (ChannelIdentifier)(byte)channelOffset1;

                    foreach (ILayer inputEqualizerLayer in inputEqualizer.Layers)
                    {
                        int parametricFilterIndex = 0;

                        // All layers are visited, but only the InputEqualizer.ParametricFilter
                        // entries are written. As on the output side, the filter slot is the byte
                        // cast of filter.Id.
                        foreach (InputEqualizer.ParametricFilter filter in inputEqualizerLayer.Filters.OfType<InputEqualizer.ParametricFilter>())
                        {
                            parametricFilterIndex++;

                            var memoryStream = new MemoryStream();

                            var gainParamCommand = new SetInputEqFilterDspParameters(
                                moduleId: (uint)this.Index,
                                index: (byte)filter.Id,
                                channelIdentifier: channelId,
                                enable: filter.Enable.EditableState,
                                type: filter.Type.EditableState,
                                frequency: filter.Frequency.EditableState,
                                q: filter.Q.EditableState,
                                slope: filter.Slope.EditableState,
                                gain: filter.Gain.EditableState,
                                definitionTable: this.DefinitionTableInfo);

                            AdauHelper.GetParametricFilterDspParameters(
                                cmd: gainParamCommand,
                                stream: memoryStream,
                                defTable: gainParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }

                    // Gain, phase reverse and mute go in one command, so this block depends only
                    // on Gain.Exist.
                    if (inputEqualizer.Gain.Exist)
                    {
                        var memoryStream = new MemoryStream();

                        double gainValue = inputEqualizer.Gain.EditableState;
                        bool mute = inputEqualizer.Mute.EditableState;

                        // When group parameters are excluded and Gain is a
                        // RemoteableMultiComponent<double>, both gain and mute switch to their
                        // BaseEditableState values. Phase reverse always uses its editable state.
                        if (!considerGroupParams && inputEqualizer.Gain is RemoteableMultiComponent<double>)
                        {
                            gainValue = (inputEqualizer.Gain as RemoteableMultiComponent<double>).BaseEditableState;
                            mute = inputEqualizer.Mute.BaseEditableState;
                        }

                        var gainParamCommand = new SetInputGainDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: channelId,
                            gain: gainValue,
                            phaseReverse: inputEqualizer.PhaseReverse.EditableState,
                            mute: mute,
                            definitionTable: this.DefinitionTableInfo);

                        AdauHelper.GetGainDspParameters(
                            cmd: gainParamCommand,
                            stream: memoryStream,
                            defTable: gainParamCommand.DefinitionTable);

                        WriteParameters(memoryStream, binaryData);
                    }

                    // Delay is handled per input equalizer, but a single command carries two
                    // delays, one for each side.
                    if (inputEqualizer.Delay.Exist)
                    {
                        var memoryStream = new MemoryStream();
                        double leftMillis, rightMillis;

                        // Both delays come from GetHighDspDelayValues for this equalizer's Index,
                        // with -1.0 passed as given.
                        this.GetHighDspDelayValues(inputEqualizer.Index, -1.0, out leftMillis, out rightMillis);

                        var delayParamCommand = new SetInputDelayDspParameters(
                            moduleId: (uint)this.Index,
                            channelIdentifier: channelId,
                            delayChannel1: leftMillis,
                            delayChannel2: rightMillis,
                            adauDspType: this.Device.AdauDspType,
                            definitionTable: this.DefinitionTableInfo);

                        // A non-zero AdauDspType serializes the delay directly and writes it at
                        // the fixed HighDspInputDelayOFFS, so every input equalizer with a delay
                        // targets that same offset. A zero type uses the regular stream path. The
                        // memoryStream created above stays empty on the non-zero path.
                        if (this.Device.AdauDspType != 0)
                        {
                            var data = AdauHelper.GetHighDspDelayDspParams(
                                cmd: delayParamCommand);

                            this.WriteData(binaryData, (int)Addresses.HighDspInputDelayOFFS, data);
                        }
                        else
                        {
                            AdauHelper.GetDelayDspParameters(
                                cmd: delayParamCommand,
                                stream: memoryStream,
                                defTable: delayParamCommand.DefinitionTable);

                            WriteParameters(memoryStream, binaryData);
                        }
                    }
                }

                // The locking parameters are written at their fixed offset after all DSP blocks.
                var lockingData = this.GetLockingData();
                this.WriteData(binaryData, (int)Addresses.LockingParametersOFFS, lockingData.Data.ToArray());

                // The name is taken from RemoteState, not EditableState, and is right-padded with
                // spaces to PRESET_NAME_LENGTH. With a length of 16, "Live" becomes "Live" plus 12
                // spaces. PadRight never truncates, so a longer name is passed unchanged.
                this.UpdatePresetNameInBinary(binaryData, this.ActivePresetName.RemoteState.PadRight(PRESET_NAME_LENGTH, ' '));
                // This runs after every other write, so the CRC is computed from the final
                // contents of binaryData. Any write added after this line would not be reflected
                // in it.
                this.UpdateCRCInBinary(binaryData);
            }

            // The result is either the fully patched copy or, when the preset state was empty, an
            // empty array.
            return binaryData;
        }
    }
}

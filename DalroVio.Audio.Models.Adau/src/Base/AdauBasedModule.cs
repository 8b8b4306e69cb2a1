/*
 * Turns a raw definition table read from the DSP into per-channel feature availability for an
 * ADAU-based module, and applies it to the module's components. UpdateDT decodes the bytes and, on
 * non-standard DSP devices, adds input-delay entries for each mute-switch channel. It then asks
 * DefinitionTable2AvailabilityTable to map low-level DSP blocks onto logical processing blocks
 * keyed by channel. The counts of preset and post channels pick the module configuration, and each
 * channel's equalizers, delays, mutes and limiters then get their Exist flags, filter counts and
 * delay ranges from the availability table. Delay ranges come from two caller-owned dictionaries
 * that are shared between calls and keyed by maximum delay. When no configuration matches, the
 * module is set to no setting and its equalizers and limiters are marked as absent.
 */
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Collections.Threading;
using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Base;
using DalroVio.Entities.Components.Generic;
using DalroVio.Extensions;
using DalroVio.Audio.Entities.Features;
using DalroVio.Controls;
using DalroVio.Globalization;
using DalroVio.Audio.Common;
using System;
using DalroVio.Adau;
using DalroVio.Audio.Models.Adau.Base.OutputEqualizer;
using DalroVio.Audio.Models.Adau.Base.InputEqualizer;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Components.Details;
namespace DalroVio.Audio.Models.Adau.Base {
    public partial class AdauBasedModule : FeatureableDynamicComponentContainer, IFirmwareVersionsAwareComponentContainer {

        /// <summary>
        /// Sets additional DefinitionTable info and synchronizes
        /// module's components based on it.
        /// </summary>
        public bool UpdateDT(byte[]? rawDefinitionTableData, bool updateFilters, ThreadSafeDictionary<double, NumericalChangeableStateDetails> inputDelayTable, ThreadSafeDictionary<double, NumericalChangeableStateDetails> outputDelayTable) {
            // Stays false unless a configuration matching the preset and post channel counts is
            // found; both the fallback block at the end and the return value depend on it.
            bool appliedPreset = false;
            // When the conversion yields null, all mapping below is skipped and the fallback at
            // the end runs.
            var definitionTable = AdauHelper.ConvertToDefinitionTable(rawDefinitionTableData);
            // Filled by the model's TryGetStateDetails for high-DSP input delays; it is declared
            // outside the channel loop, so each channel overwrites the value left by the one
            // before.
            NumericalChangeableStateDetails? maxDelay = null;

            if (definitionTable != null) {

                // On devices that are not StandardDSP, each mute-switch channel gets an
                // input-delay entry so that DefinitionTable2AvailabilityTable reports
                // InputDelay_DSP2 for it. Keys run from 1 to the mute-switch count, so three
                // mute-switch entries give keys 1, 2 and 3. Any existing entry under those keys is
                // replaced by a zero parameter.
                if (Device!.AdauDspType != AdauDspType.StandardDSP && definitionTable.TryGetValue(DSPProcessingBlocks.MuteSwitch, out var muteSwitchBlock)) {
                    for (int i = 0; i < muteSwitchBlock.Count; i++) {
                        // The block dictionary is created on the first pass if the table lacks it,
                        // then reused for the remaining channels.
                        if (!definitionTable.TryGetValue(DSPProcessingBlocks.DSP2_IEQControlBlock, out var inputDelayBlock)) {
                            definitionTable[DSPProcessingBlocks.DSP2_IEQControlBlock] = inputDelayBlock = new Dictionary<ChannelIdentifier, DefinitionTableParameter>();
                        }
                        inputDelayBlock[(ChannelIdentifier)(i + 1)] = new DefinitionTableParameter(0, 0);
                    }
                }

                // Converted after the insertion above, so the added input-delay entries are taken
                // into account.
                var availabilityTable = DefinitionTable2AvailabilityTable(definitionTable);

                // PresetInfo holds one key per channel with a mute switch, so its count is the
                // number of inputs; PostInfo holds one per channel with a main mixing volume, so
                // its count is the number of outputs.
                if (availabilityTable != null && availabilityTable.TryGetValue(ProcessingBlocks.PresetInfo, out var presetInfo)) {
                    int chans = presetInfo.Keys.Count;
                    if (availabilityTable.TryGetValue(ProcessingBlocks.PostInfo, out var postInfo)) {
                        int postChans = postInfo.Keys.Count;
                        // The position of the matching (inputs, outputs) pair in InputsOutputs is
                        // used as the config value. For example, 2 preset channels and 4 post
                        // channels select the index of the pair whose First is 2 and Second is 4.
                        // IsDefined then decides whether that value names a configuration.
                        var config = (AdauBasedConfig)AdauBasedArchitecture.InputsOutputs.IndexOf(x => x.First == chans && x.Second == postChans);
                        if (config.IsDefined()) {
                            appliedPreset = true;
                            // The configuration is applied before the tables are stored and before
                            // the per-channel flags below are set.
                            SetConfig(config, true);
                            DefinitionTableInfo = definitionTable;
                            AvailabilityTableInfo = availabilityTable;

                            foreach (var chan in Channels) {
                                // Channel identifiers start at 1, so channel index 0 maps to
                                // identifier 1, which matches the loop in
                                // DefinitionTable2AvailabilityTable.
                                var chanId = (ChannelIdentifier)(chan.Index + 1);

                                var outputDelay = chan.OutputEqualizer!.Delay;
                                outputDelay.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.Output_Delay);
                                if (outputDelay.Exist) {
                                    // The range is looked up in outputDelayTable by this channel's
                                    // maximum delay in seconds, so channels with equal maxima
                                    // share one details object.
                                    var delayParameter = GetMaxDelayOf(chanId, availabilityTable, ProcessingBlocks.Output_Delay);
                                    ((RemoteableComponent<double>)chan.OutputEqualizer.Delay).UpdateStateDetails(GetOrCreateOutputDelayStateDetails(delayParameter.Value, outputDelayTable));
                                }

                                // Output mute goes with PostInfo, since both come from the main
                                // mixing volume block.
                                chan.OutputEqualizer!.Mute.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.Output_Mute);

                                OutputEqualizer.AdauBasedOutputEqualizer outputEqualizer = chan.OutputEqualizer!;
                                outputEqualizer.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.Output_EQ);
                                if (outputEqualizer.Exist) {
                                    var filtersParameter = GetNumberOfFiltersOf(chanId, availabilityTable, ProcessingBlocks.Output_EQ);
                                    // With updateFilters false, the existence flags are still
                                    // refreshed but the current filter counts are kept.
                                    if (updateFilters) outputEqualizer.Layer.UpdateNumberOfFilters(filtersParameter.Value);
                                }

                                var RMS = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.RMS);
                                var FreqShaping = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.FS);
                                var FSHPF = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.FSHPF);
                                // Frequency shaping needs both the FS and the FSHPF blocks. The
                                // RMS limiter exists if either frequency shaping or the plain RMS
                                // block does, so a channel with no RMS block but with both FS and
                                // FSHPF still has the limiter.
                                chan.RMSLimiter.FrequencyShaping.Exist = FreqShaping & FSHPF;
                                chan.RMSLimiter.Exist = chan.RMSLimiter.FrequencyShaping.Exist || RMS;

                                chan.PeakLimiter.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.Peak);

                                chan.DampingController.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.AdvancedDamping);

                                if (chan.RMSLimiter.FrequencyShaping.Exist) {
                                    // FSHPF carries the filter count that the two HPF blocks
                                    // share, and that count is used here as the frequency-shaping
                                    // layer size.
                                    var filtersParameter = GetNumberOfFiltersOf(chanId, availabilityTable, ProcessingBlocks.FSHPF);
                                    if (updateFilters) chan.RMSLimiter.FrequencyShaping.Layer.UpdateNumberOfFilters(filtersParameter.Value);
                                }
                                // Only channels that have an input equalizer at the same index
                                // take part; channels with higher indexes skip the input section.
                                if (chan.Index < InputEqualizers.Count) {

                                    var inputDelay = InputEqualizers[chan.Index].Delay;
                                    inputDelay.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.InputDelay_DSP2);
                                    // A high-DSP device lacking the input delay only logs a
                                    // warning, and the delay range is left unchanged. On
                                    // StandardDSP without the block, the else branch does nothing
                                    // because Exist is false.
                                    if (!inputDelay.Exist && Device.AdauDspType != AdauDspType.StandardDSP) {
                                        Console.WriteLine("WARNING: device is HighDsp but preset doesn't contain Input Delay (wrong preset?)");
                                    }
                                    else {
                                        if (inputDelay.Exist) {
                                            if (Device.AdauDspType != AdauDspType.StandardDSP) {
                                                // On non-standard DSP the range comes from the
                                                // model's state details, the double- or
                                                // single-channel descriptor being chosen by the
                                                // input equalizer count; the delay value in the
                                                // availability table is not used here.
                                                if (InputEqualizers.Count > 1) // Double Channel
                                                    ((AdauBasedModel)Device.Model!).TryGetStateDetails(InputEqualizerDelayHighDspDoubleChannelStateDescriptor.Instance, out maxDelay);
                                                else // Single Channel
                                                    ((AdauBasedModel)Device.Model!).TryGetStateDetails(InputEqualizerDelayHighDspSingleChannelStateDescriptor.Instance, out maxDelay);
                                                ((RemoteableComponent<double>)inputDelay).UpdateStateDetails(maxDelay!);
                                            }
                                            else { // DSP1
                                                // On StandardDSP the maximum comes from the DSP2
                                                // control block parameter and goes through the
                                                // model's coercion before a shared details object is
                                                // fetched for it.
                                                var delayParameter = GetMaxDelayOf(chanId, availabilityTable, ProcessingBlocks.InputDelay_DSP2);
                                                var actualMaxDelay = ((AdauBasedModel)Device!.Model).CoerceInputEqMaxDelay(delayParameter.Value);
                                                ((RemoteableComponent<double>)InputEqualizers[chan.Index].Delay).UpdateStateDetails(GetOrCreateInputDelayStateDetails(actualMaxDelay, inputDelayTable));

                                            }
                                        }
                                    }

                                    // Input mute and input EQ follow the mute-switch and DSP3
                                    // filter blocks, whether or not the input delay exists.
                                    InputEqualizers[chan.Index].Mute.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.InputMute_DSP3);

                                    var inputEqualizer = InputEqualizers[chan.Index];
                                    inputEqualizer.Exist = BlockExistIn(chanId, availabilityTable, ProcessingBlocks.InputEQ_DSP3);
                                    if (inputEqualizer.Exist) {
                                        var filtersParameter = GetNumberOfFiltersOf(chanId, availabilityTable, ProcessingBlocks.InputEQ_DSP3);
                                        if (updateFilters) inputEqualizer.Layer.UpdateNumberOfFilters(filtersParameter.Value);
                                    }
                                }
                            }

                            // The stereo mixer applies to the whole module, so it is checked once
                            // under ChannelIdentifier.NONE after all channels.
                            MonoMix.Exist = BlockExistIn(ChannelIdentifier.NONE, availabilityTable, ProcessingBlocks.InDSPStereoMixer_DSPCB);
                        }
                    }
                }
            }

            // Reached when the conversion gave null, when PresetInfo or PostInfo is missing, or
            // when the channel counts match no configuration. DefinitionTableInfo and
            // AvailabilityTableInfo keep whatever values they had before.
            if (!appliedPreset) {
                // configuration features are not applicable
                // this module can't be mapped to 
                // a valid amplifier configuration
                SetConfig(AdauBasedConfig.NoSetting, false);

                // concerned components are not applicable
                foreach (var eq in FindChildren<AdauBasedEqualizer>()) {
                    eq.Exist = false;
                    eq.Delay.Exist = false;
                    eq.Gain.Exist = false;
                }
                foreach (var limiter in FindChildren<Limiter>()) {
                    limiter.Exist = false;
                }
            }
            // Callers can use the result to tell whether the definition table matched a known
            // configuration.
            return appliedPreset;
        }

        /// <summary>
        /// True only when the block is present and has an entry for the given channel; UpdateDT
        /// calls it before every typed lookup.
        /// </summary>
        static bool BlockExistIn(ChannelIdentifier chanId, IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>> availabilityTable, ProcessingBlocks block)
            => availabilityTable.ContainsKey(block) && availabilityTable[block].ContainsKey(chanId);

        /// <summary>
        /// Indexes directly, so the block and the channel must both exist, and the stored parameter
        /// must be the int-typed kind; Output_EQ, FSHPF and InputEQ_DSP3 are built that way.
        /// </summary>
        static AvailabilityTableParameter<int> GetNumberOfFiltersOf(ChannelIdentifier chanId,
                                                                    IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>> availabilityTable,
                                                                    ProcessingBlocks block)
            => (AvailabilityTableParameter<int>)availabilityTable[block][chanId];

        /// <summary>
        /// Has the same preconditions as GetNumberOfFiltersOf and serves the double-typed
        /// Output_Delay and InputDelay_DSP2 entries.
        /// </summary>
        static AvailabilityTableParameter<double> GetMaxDelayOf(ChannelIdentifier chanId,
                                                                IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>> availabilityTable,
                                                                ProcessingBlocks block)
            => (AvailabilityTableParameter<double>)availabilityTable[block][chanId];

        /// <summary>
        /// Reads by maximum delay first and takes the table's write token only when no entry is
        /// found. Each distinct maximum therefore usually gets one details object, reused across
        /// channels and calls. A new entry uses maxDelay as its upper value, with seconds as the
        /// unit.
        /// </summary>
        static NumericalChangeableStateDetails GetOrCreateOutputDelayStateDetails(double maxDelay, ThreadSafeDictionary<double, NumericalChangeableStateDetails> outputDelayTable) {
            if (!outputDelayTable.TryGetValue(maxDelay, out var details)) {
                // The using block disposes the token once the new entry has been stored.
                using (var writeToken = outputDelayTable.Lock.CreateWriteToken()) {
                    writeToken.Acquire();

                    details = new NumericalChangeableStateDetails(OutputEqualizerDelayStateDescriptor.Instance,
                                                                  0,
                                                                  0,
                                                                  maxDelay,
                                                                  0.00001,
                                                                  0.0001,
                                                                  UnitMeasure.Second);
                    outputDelayTable[maxDelay] = details;
                }
            }

            return details;
        }

        /// <summary>
        /// Follows the same pattern as the output version, but stores into inputDelayTable with the
        /// input equalizer delay descriptor, so input and output delays with equal maxima stay
        /// separate.
        /// </summary>
        static NumericalChangeableStateDetails GetOrCreateInputDelayStateDetails(double maxDelay, ThreadSafeDictionary<double, NumericalChangeableStateDetails> inputDelayTable) {
            if (!inputDelayTable.TryGetValue(maxDelay, out var details)) {
                using (var writeToken = inputDelayTable.Lock.CreateWriteToken()) {
                    writeToken.Acquire();

                    details = new NumericalChangeableStateDetails(InputEqualizerDelayStateDescriptor.Instance,
                                                                  0,
                                                                  0,
                                                                  maxDelay,
                                                                  0.00001,
                                                                  0.0001,
                                                                  UnitMeasure.Second);
                    inputDelayTable[maxDelay] = details;
                }
            }

            return details;
        }

        /// <summary>
        /// Maps low-level DSP blocks to logical blocks for each channel from 1 to the
        /// architecture's maximum output count, then adds the module-wide stereo mixer. A logical
        /// block is added for a channel only when every DSP block it depends on is available for
        /// that channel.
        /// </summary>
        IDictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>>? DefinitionTable2AvailabilityTable(IDictionary<DSPProcessingBlocks, IDictionary<ChannelIdentifier, DefinitionTableParameter>>? definitionTable) {
            // A null input gives an empty read-only table rather than null.
            if (definitionTable == null) return new Dictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>>().AsReadOnly();

            var availabilityTable = new Dictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>>();

            // Channels beyond MaxInputsOutputs.Second are never examined, even if the definition
            // table has entries for them.
            for (int chanIdInt = 1; chanIdInt <= AdauBasedArchitecture.MaxInputsOutputs.Second; chanIdInt++) {
                var chanId = (ChannelIdentifier)chanIdInt;

                // Define RL table entities
                if (IsBlockAvailable(DSPProcessingBlocks.RMSRMS_ST1_ControlBlock,
                                     chanId,
                                     definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.RMSRMS_ST2_ControlBlock,
                                        chanId,
                                        definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.RMSRMS_ST3_ControlBlock,
                                        chanId,
                                        definitionTable)) SafeAdd(availabilityTable,
                                                                 ProcessingBlocks.RMS,
                                                                 chanId,
                                                                 AvailabilityTableParameter.Default);

                // Frequency shaping needs both FS stage blocks and the attack block.
                if (IsBlockAvailable(DSPProcessingBlocks.FSST1_ControlBlock,
                                     chanId,
                                     definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.FSST2_ControlBlock,
                                        chanId,
                                        definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.FSAttack,
                                        chanId,
                                        definitionTable)) SafeAdd(availabilityTable,
                                                                 ProcessingBlocks.FS,
                                                                 chanId,
                                                                 AvailabilityTableParameter.Default);

                // FSHPF is added only when both HPF blocks exist and carry the same parameter
                // count. For example, 4 and 4 give a count of 4, while 4 and 3 leave FSHPF out,
                // which also turns frequency shaping off in UpdateDT.
                if (IsBlockAvailable(DSPProcessingBlocks.HPF_FractionalDelayFilters,
                                     chanId,
                                     definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.HPF_ControlBlock,
                                        chanId,
                                        definitionTable)
                    && definitionTable[DSPProcessingBlocks.HPF_FractionalDelayFilters][chanId].Parameters ==
                    definitionTable[DSPProcessingBlocks.HPF_ControlBlock][chanId].Parameters) SafeAdd(availabilityTable,
                                                                                                          ProcessingBlocks.FSHPF,
                                                                                                          chanId,
                                                                                                          new AvailabilityTableParameter<int>(definitionTable[DSPProcessingBlocks.HPF_FractionalDelayFilters][chanId].Parameters));

                // The peak limiter needs the gains controls, the peak block and its attack
                // coefficient.
                if (IsBlockAvailable(DSPProcessingBlocks.GainsControls,
                                     chanId,
                                     definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.Peak,
                                        chanId,
                                        definitionTable)
                    && IsBlockAvailable(DSPProcessingBlocks.PkLimiterAttackCoeff,
                                        chanId,
                                        definitionTable)) SafeAdd(availabilityTable,
                                                                 ProcessingBlocks.Peak,
                                                                 chanId,
                                                                 AvailabilityTableParameter.Default);

                // Define OEQ Blocks Table entities
                if (IsBlockAvailable(DSPProcessingBlocks.PEQ_ControlBlock,
                                     chanId,
                                     definitionTable)) SafeAdd(availabilityTable,
                                                              ProcessingBlocks.Output_EQ,
                                                              chanId,
                                                              new AvailabilityTableParameter<int>(definitionTable[DSPProcessingBlocks.PEQ_ControlBlock][chanId].Parameters));

                // Define RL Adv Damping Table entities
                if (IsBlockAvailable(DSPProcessingBlocks.FSMainMixingVolume,
                                     chanId,
                                     definitionTable)) {
                    // PostInfo marks an output channel; UpdateDT counts these keys to choose the
                    // configuration.
                    SafeAdd(availabilityTable, ProcessingBlocks.PostInfo, chanId, AvailabilityTableParameter.Default);
                    SafeAdd(availabilityTable, ProcessingBlocks.Output_Mute, chanId, AvailabilityTableParameter.Default);

                    // Advanced damping is considered only for channels that have the main mixing
                    // volume.
                    if (IsBlockAvailable(DSPProcessingBlocks.AdvancedDamping,
                                         chanId,
                                         definitionTable)) SafeAdd(availabilityTable,
                                                                  ProcessingBlocks.AdvancedDamping,
                                                                  chanId,
                                                                  AvailabilityTableParameter.Default);
                }

                // The OEQ parameter minus one, divided by 48000 and rounded to six places, gives
                // the maximum output delay in seconds; for example, 481 gives 480 / 48000 = 0.01.
                if (IsBlockAvailable(DSPProcessingBlocks.OEQ_ControlBlock,
                                     chanId,
                                     definitionTable)) SafeAdd(availabilityTable,
                                                              ProcessingBlocks.Output_Delay,
                                                              chanId,
                                                              new AvailabilityTableParameter<double>(Math.Round((definitionTable[DSPProcessingBlocks.OEQ_ControlBlock][chanId].Parameters - 1) / 48000.0, 6)));

                // Define IEQ Blocks Table entities
                if (IsBlockAvailable(DSPProcessingBlocks.DSP3_IEQFilters,
                                     chanId,
                                     definitionTable)) SafeAdd(availabilityTable,
                                                              ProcessingBlocks.InputEQ_DSP3,
                                                              chanId,
                                                              new AvailabilityTableParameter<int>(definitionTable[DSPProcessingBlocks.DSP3_IEQFilters][chanId].Parameters));

                if (IsBlockAvailable(DSPProcessingBlocks.MuteSwitch,
                                     chanId,
                                     definitionTable)) {
                    // PresetInfo marks an input channel for the configuration lookup in UpdateDT.
                    SafeAdd(availabilityTable,
                            ProcessingBlocks.PresetInfo,
                            chanId,
                            AvailabilityTableParameter.Default);
                    SafeAdd(availabilityTable,
                            ProcessingBlocks.InputMute_DSP3,
                            chanId,
                            AvailabilityTableParameter.Default);
                }

                // Because && binds tighter than ||, the entry is added when the DSP2 block is
                // available, or when the device is not StandardDSP and the mute switch is
                // available. The value is still read from the DSP2 block, which UpdateDT fills for
                // such devices before calling this method.
                if (IsBlockAvailable(DSPProcessingBlocks.DSP2_IEQControlBlock,
                                     chanId,
                                     definitionTable)
                    || Device!.AdauDspType != AdauDspType.StandardDSP && IsBlockAvailable(DSPProcessingBlocks.MuteSwitch,
                                        chanId,
                                        definitionTable)) SafeAdd(availabilityTable,
                                                                 ProcessingBlocks.InputDelay_DSP2,
                                                                 chanId,
                                                                 new AvailabilityTableParameter<double>(Math.Round((definitionTable[DSPProcessingBlocks.DSP2_IEQControlBlock][chanId].Parameters - 1) / 48000.0, 6)));
            }

            // The mixer and its seed are looked up under ChannelIdentifier.NONE, not per channel.
            if (IsBlockAvailable(DSPProcessingBlocks.DSPCBMixer,
                                 ChannelIdentifier.NONE,
                                 definitionTable)
                && IsBlockAvailable(DSPProcessingBlocks.DSPCBMixerSeed,
                                    ChannelIdentifier.NONE,
                                    definitionTable)) SafeAdd(availabilityTable,
                                                             ProcessingBlocks.InDSPStereoMixer_DSPCB,
                                                             ChannelIdentifier.NONE,
                                                             AvailabilityTableParameter.Default);

            // Each channel dictionary is wrapped read-only and then the outer dictionary is too,
            // so callers cannot change the returned table.
            var _availabilityTable = new Dictionary<ProcessingBlocks, IDictionary<ChannelIdentifier, AvailabilityTableParameter>>();
            foreach (var pair in availabilityTable) _availabilityTable[pair.Key] = pair.Value.AsReadOnly();

            return _availabilityTable.AsReadOnly();
        }

    }
}

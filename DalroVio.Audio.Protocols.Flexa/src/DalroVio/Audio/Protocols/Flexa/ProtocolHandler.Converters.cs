/*
 * Translates between the handler's entity model and protocol envelopes for special actions and
 * meter readings. One method builds the outgoing firmware-read request; the rest are iterators
 * that each take an incoming Envelope and yield zero or one Operation. Most response handlers stop
 * at once when IsExternalMessage is true, so only replies to this client become operations.
 * HandleLoadSpOperation does the reverse: it acts only on external messages.
 * HandlePresetOperations is the heaviest step: it joins the active-preset response with the
 * context's hub-to-device channel maps to build one channel entry per mapped hub channel.
 */
using Flexa.Protocol.Payloads.Configurations;
using System;
using System.Collections.Generic;
using System.Linq;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Flexa.Commands;
using DalroVio.Audio.Common.Flexa.Exceptions;
using DalroVio.Audio.Common.Flexa.Helpers;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Flexa.Entities;
using DalroVio.Audio.Common.Flexa.Configs;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common;
using DalroVio.Audio.Presets;
using DalroVio.Audio.Protocols.Flexa.v1.Extensions;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Incoming;
using DalroVio.Audio.Protocols.Flexa.v1.Messages.Outgoing;
using DalroVio.Entities;
using DalroVio.Extensions;
using DalroVio.Network;
using DalroVio.Network.Messages;
using DalroVio.Versioning;
using Flexa.Protocol;
using Flexa.Protocol.Payloads.Configurations.AudioPath;
using static Flexa.Protocol.Readings.Meters;
using DalroVio.Audio.Common.Flexa.Entities.Enums;

namespace DalroVio.Audio.Protocols.Flexa
{
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        #region - Special Actions - 

        /// <summary>
        /// Builds the single request that asks the remote device to read its firmware. It is lazy,
        /// so nothing is built until the caller enumerates it. The special action carries an empty
        /// ReadDanteFirmware body; the action type alone selects the behaviour.
        /// </summary>
        private static IEnumerable<OutgoingMessage> GetAvailableDanteFirmwareCommands(FlexaConversionContext context, DalroVio.Entities.Command commandArg){
            // Casting through object lets the general Command argument be turned into the concrete
            // command type. The local is not read afterwards, so the request does not depend on
            // anything the command carries.
            var command = (GetAvailableDanteFirmwareCommand)(object)commandArg;
            // The request is addressed to the remote entity's communication id. It takes a fresh
            // id from the context, so the reply can be matched to this request.
            yield return new OutgoingRequest(context.RemoteEntity.CommunicationId, context.GetUniqueMessageId(), 6)
            {
                Content = new Envelope()
                {
                    payload = new Payload()
                    {
                        type = Payload.Type.Specialaction,
                        specialAction = new SpecialAction()
                        {
                            type = SpecialAction.Type.ReadAudinateFirmware,
                            readdantefirmware = new SpecialAction.ReadDanteFirmware()
                        }
                    }
                }
            };
        }
        
        #endregion - Special Actions - 
        
        /// <summary>
        /// Turns a remove-speaker-preset reply into an accept or a reject. Nothing is yielded for
        /// external messages.
        /// </summary>
        private static IEnumerable<Operation> HandleDeleteSpPresetOperations(FlexaConversionContext context, Envelope e){
            if (IsExternalMessage(e))
                yield break;
            // Only Result.Success counts as accepted. Any other result value becomes the reject
            // reason through its enum name.
            if (e.payload.specialAction.removeSPResponse.result == Result.Success){
                yield return new ReportAccept();
            }
            else{
                yield return new ReportReject(e.payload.specialAction.removeSPResponse.result.ToString());
            }
        }

        /// <summary>
        /// Yields a ResetLiveOperation for every envelope. The payload is not read and external
        /// messages are not filtered.
        /// </summary>
        private static IEnumerable<Operation> HandleResetLiveOperation(FlexaConversionContext context, Envelope e){
            yield return new ResetLiveOperation();
        }

        /// <summary>
        /// Converts a speaker-preset list reply into one GetSpeakerPresetListOperation that holds a
        /// response item per preset. A missing reply or a non-success result becomes a ReportReject
        /// instead.
        /// </summary>
        private static IEnumerable<Operation> HandleGetSpPresetListOperations(FlexaConversionContext context, Envelope e){
            if (IsExternalMessage(e))
                yield break;
            
            var getResponse = e.payload.specialAction.getListSPResponse;
            // A null getListSPResponse is reported as a reject with a fixed reason rather than
            // left to fail when its fields are read.
            if (getResponse != null){
                if (getResponse.result == Result.Success){
                    var operation = new GetSpeakerPresetListOperation();
                    foreach (var item in getResponse.preset){
                        int typeName;
                        // typename arrives as a string. Null is replaced by "1" before parsing,
                        // and text that does not parse also falls back to 1. For example, "3"
                        // gives 3, while null or "abc" gives 1.
                        if (!int.TryParse(item.typename ?? "1", out typeName))
                            typeName = 1;
                        // Every item gets the same default application constant, and nvie is
                        // narrowed to int. The other fields are copied from the wire preset in
                        // constructor order.
                        operation.Presets.Add(new SpeakerPresetResponseItem(item.isSnappable,typeName,item.brandname, item.familyname, item.modelname,
                            GarsalinConstants.SpeakerPresetDefaultApplication,(int)item.nvie,item.description,
                            item.indexName,item.name,item.snapInfos,item.locked,item.hash)
                        );
                    }
                    // The operation is yielded once, after all presets are added. An empty preset
                    // list still yields an operation with no presets.
                    yield return operation;
                }
                else{
                    yield return new ReportReject(getResponse.result.ToString());
                }
            }
            else{
                yield return new ReportReject("Null response");
            }
        }

        /// <summary>
        /// Builds a GetPresetOperation from an active-preset reply. It resolves the output path and
        /// the hub-to-device channel map, then fills one channel entry per mapped hub channel with
        /// gain, mute and slot/port mapping. Depending on the path, it also fills redundancy or
        /// master values. It throws on an unknown output path or a missing reverse mapping. It
        /// yields nothing when getActivePresetResponse is null.
        /// </summary>
        private static IEnumerable<Operation> HandlePresetOperations(FlexaConversionContext context, Envelope rx)
        {
            // This path comes from the context, not from the reply. It selects which
            // output-to-device mapping is used and is passed into the operation.
            var path = GetOutputPath(context);
            
            // The wire outputPath is matched by enum name to AudioOutputPathId. That value,
            // configPath, drives every path-specific branch below.
            if (!Enum.TryParse(rx.payload.specialAction.getActivePresetResponse.outputPath.ToString(),
                    out AudioOutputPathId configPath))
            {
                throw new FlexaMissingOrInvalidFieldsException($"Unknown OutputPath ({rx.payload.specialAction.getActivePresetResponse.outputPath.ToString()})");
            }
            // The keys of the forward mapping are fed back in to obtain the reverse map under the
            // hub's limitation. Its entries carry the hub channel as Key and the device channel as
            // Value, as used in the mapping assignments below.
            var forwardMapping = context.HubChannelMapping.GetOutputToDanteMapping(path);
            var reverseMapping =
                context.HubChannelMapping.GetDanteToOutputMapping(forwardMapping.Keys.ToList(),context.HubLimitation);
            
            if (reverseMapping == null)
                throw new ArgumentNullException(nameof(reverseMapping));
            
            if (rx.payload.specialAction.getActivePresetResponse != null)
            {
                // danteChannels is the reverse map converted to int keys and values. Each pair
                // yields at most one channel entry.
                var danteChannels = reverseMapping.ConvertValues<int, int>();
                // The operation starts with an empty channel collection that the loop below fills.
                // It takes nvie and the context path.
                var operation = new GetPresetOperation(new EntityCollection<ResponseExtendedChannel>(), rx.payload.specialAction.getActivePresetResponse.nvie,path);
                
                if (rx.payload.specialAction.getActivePresetResponse.preset != null)
                {
                    // Preset metadata is copied only when the reply includes a preset object.
                    // Otherwise the preset keeps whatever defaults GetPresetOperation gives it.
                    operation.Preset.Name = rx.payload.specialAction.getActivePresetResponse.preset.name;
                    operation.Preset.Description = rx.payload.specialAction.getActivePresetResponse.preset.description;
                    operation.Preset.HubId = rx.payload.specialAction.getActivePresetResponse.preset.hubid;
                    operation.Preset.SdkAppId = rx.payload.specialAction.getActivePresetResponse.preset.application;
                    operation.Preset.SdkAppDescription = rx.payload.specialAction.getActivePresetResponse.preset.appdescription;
                    operation.Preset.HardwareConfiguration = rx.payload.specialAction.getActivePresetResponse.preset.hardwareconfiguration;
                    operation.Preset.FirmwarePackageSha = rx.payload.specialAction.getActivePresetResponse.preset.firmwarepackagesha;
                    operation.Preset.FirmwarePackageId = rx.payload.specialAction.getActivePresetResponse.preset.firmwarepackageid;
                }

                // With no mapped channels, the whole channel, redundancy and master block is
                // skipped. The operation still gets the path, system mode and slot fields set
                // after it.
                if (danteChannels.Count > 0)
                {
                    // The mapper is chosen by the reply's path (configPath), while the channel
                    // list came from the context path.
                    var hubChannelMapper = context.HubChannelMapping.GetOutputMapper(configPath);
                    
                    foreach(var ch in danteChannels)
                    {
                        // A channel starts out invalid and is only added to the preset once a
                        // mapping branch below assigns its slot and port. On the Ambient path no
                        // branch clears the flag, so no channels are added for Ambient.
                        var invalidChannel = true;
                        var extendedChannel = new ResponseExtendedChannel(hubChannelMapper,context.DanteDeviceChannelMap);
                        if (rx.payload.specialAction.getActivePresetResponse.list != null)
                        {
                            // Values are looked up by parameter name in the reply list. The index
                            // used depends on the path.
                            var gainValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Gain");
                            // This is the gain index for the default path: hub channel 3 reads
                            // element 2. Paths A and B overwrite it below with their own
                            // interleaved index.
                            extendedChannel.Gain = gainValues[ch.Key - 1];
                            
                            var muteValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Mute");

                            switch (configPath){
                                case AudioOutputPathId.Ambient:
                                    break;
                                case AudioOutputPathId.A:
                                    // On path A, gain values are interleaved in pairs per hub
                                    // channel, and A takes the even element: hub channel 3 reads
                                    // index (3-1)*2 = 4. B takes the following odd element, index
                                    // 5.
                                    extendedChannel.Gain = gainValues[((ch.Key - 1) * 2)];
                                    extendedChannel.Mute = muteValues.Select(x => (x == 1)).ToArray()[0];
                                    break;
                                case AudioOutputPathId.B:
                                    extendedChannel.Gain = gainValues[((ch.Key - 1) * 2) + 1];
                                    extendedChannel.Mute = muteValues.Select(x => (x == 1)).ToArray()[1];
                                    break;
                                default:
                                    // On the default path, mute is read at the same zero-based
                                    // index as the gain. A value of 1 means muted, and any other
                                    // value means unmuted.
                                    extendedChannel.Mute = muteValues.Select(x => (x == 1)).ToArray()[ch.Key - 1];
                                    break;
                            }
                        }
                        // Slot and port come from the hub channel number. A uses the odd hub
                        // channel 2k-1 and B the even one 2k, so key 3 maps to hub channel 5 on A
                        // and 6 on B. Other paths use the key itself.
                        switch (configPath){
                            case AudioOutputPathId.Ambient:
                                break;
                            case AudioOutputPathId.A:
                                extendedChannel.Mapping.Plugin = hubChannelMapper.GetSlotForHubChannel((ch.Key * 2) - 1);
                                extendedChannel.Mapping.Port = hubChannelMapper.GetPortForHubChannel((ch.Key * 2)- 1);  
                                invalidChannel = false;
                                break;
                            case AudioOutputPathId.B:
                                extendedChannel.Mapping.Plugin = hubChannelMapper.GetSlotForHubChannel((ch.Key * 2));
                                extendedChannel.Mapping.Port = hubChannelMapper.GetPortForHubChannel((ch.Key * 2));  
                                invalidChannel = false;
                                break;
                            default:
                                extendedChannel.Mapping.Plugin = hubChannelMapper.GetSlotForHubChannel(ch.Key);
                                extendedChannel.Mapping.Port = hubChannelMapper.GetPortForHubChannel(ch.Key);  
                                invalidChannel = false;
                                break;
                        }

                        // Only mapped channels are stamped with hub and device identifiers and
                        // stored. The device channel is taken from the reverse-map value.
                        if (!invalidChannel)
                        {
                            extendedChannel.Mapping.HubChannelId = ch.Key;
                            extendedChannel.Mapping.DeviceId = context.RemoteEntity.DeviceId;
                            extendedChannel.Mapping.DeviceMacAddress = context.RemoteEntity.MacAddress;
                            extendedChannel.Mapping.DeviceChannelId = ch.Value;
                            operation.Preset.Audio.Values.Add(extendedChannel);
                        }
                    }
                    
                    // For paths A and B the redundancy gain and equalizer are taken from the last
                    // element of the Gain and ADAUEQ lists.
                    if(configPath==AudioOutputPathId.A || configPath==AudioOutputPathId.B)
                    {
                        if (rx.payload.specialAction.getActivePresetResponse.list != null)
                        {
                            var gainValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Gain");
                            operation.Preset.RedundancyGain = gainValues[gainValues.Count-1];
                            var adauEqValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("ADAUEQ");
                            operation.Preset.RedundancyEqualizer = adauEqValues[adauEqValues.Count-1];
                        }
                    }
                    
                    // On the MASTER path, master values come from the first elements of the Gain
                    // and Mute lists.
                    if(configPath==AudioOutputPathId.MASTER)
                    {
                        if (rx.payload.specialAction.getActivePresetResponse.list != null)
                        {
                            var masterGainValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Gain");
                            // The raw gain is in tenths, so a wire value of 65 becomes 6.5.
                            operation.Preset.MasterGain = masterGainValues[0] / 10.0;
                            var masterMuteValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Mute");
                            operation.Preset.MasterMute = (masterMuteValues[0] == 1);
                            // The reference level is read from the second Gain element. 0 selects
                            // Level0db, and any other value selects Level24db.
                            var referenceGainValues = rx.payload.specialAction.getActivePresetResponse.list.GetValuesOr0("Gain");
                            operation.Preset.ReferenceLevel = (referenceGainValues[1] == 0) ? Level.Level0db : Level.Level24db;
                        }
                    }
                }

               
                
                // These fields are set whether or not any channels were mapped.
                operation.Preset.OutputPathConfig = configPath;

                // A new SystemMode has to be assigned before its SourceSelection and
                // RedundancyAudinateDevice are written below.
                operation.Preset.DspSystemMode = new SystemMode();
                
                operation.Channel = rx.payload.specialAction.getActivePresetResponse.channel;
                // OutputPath stores the raw numeric wire value, while OutputPathConfig above holds
                // the parsed enum.
                operation.Preset.OutputPath = (int)rx.payload.specialAction.getActivePresetResponse.outputPath;
                operation.Preset.SlotNumber = rx.payload.specialAction.getActivePresetResponse.slotNumber;
                operation.Preset.ActiveSlotNumber = rx.payload.specialAction.getActivePresetResponse.activeSlotNumber;

                operation.Preset.DspSystemMode.SourceSelection = rx.payload.specialAction.getActivePresetResponse.sourceselection.ToHubSource();
                // The wire filter mode is cast straight to FilterModebyId, so the numeric values
                // of the two enums have to line up.
                operation.Preset.FilterModeId = (FilterModebyId)rx.payload.specialAction.getActivePresetResponse.filtermode;
                
                operation.Preset.DspSystemMode.RedundancyAudinateDevice = rx.payload.specialAction.getActivePresetResponse.audinateStandbyConfig.ToEntityAudinateDevice();
                // When a preset object is present, the name and description are taken from it
                // again. Without one, the null-coalescing keeps the values already on the preset.
                operation.Preset.Name = rx.payload.specialAction.getActivePresetResponse.preset?.name ?? operation.Preset.Name;
                operation.Preset.Description = rx.payload.specialAction.getActivePresetResponse.preset?.description ?? operation.Preset.Description;
                // Success is set only on this path. The other outcomes of this handler are an
                // exception or no operation at all.
                operation.Success = true;

                yield return operation;
            }
        }

        /// <summary>
        /// Copies a meter readings payload into one ReadingsMetersOperation. Each group (power
        /// supply, DSP task manager, source selection, input matrices, output process, fast_ali) is
        /// filled only when present. The operation is yielded even when the payload or meters are
        /// null, in which case it is left as constructed.
        /// </summary>
        private static IEnumerable<Operation> HandleMeterReadingsOperations(FlexaConversionContext context, Envelope e)
        {
            var operation = new ReadingsMetersOperation();

            // Each level of the payload chain is checked for null, so a partial message yields a
            // partly filled operation instead of throwing.
            if (e.payload != null && e.payload.readings != null && e.payload.readings.meters != null)
            {
                var powerSupply = e.payload.readings.meters.power_supply;

                if (powerSupply != null)
                {
                    operation.PowerSupply.SoaGainReductionPowerLimiter = powerSupply.soa_gain_reduction_power_limiter;
                    operation.PowerSupply.SoaGainReductionTempTrLimiter = powerSupply.soa_gain_reduction_tempTr_thermal_limiter;
                    operation.PowerSupply.SoaGainReductionTempRLimiter = powerSupply.soa_gain_reduction_tempR_thermal_limiter;
                    operation.PowerSupply.SoaGainReductionCurrentMainsLimiter = powerSupply.soa_gain_reduction_i_mains_limiter;

                    // Validation runs after all four gain reductions are assigned, so it sees the
                    // complete set.
                    operation.PowerSupply.ValidateGainReductions();
                }


                var dspTaskManager = e.payload.readings.meters.dsp_tskmgr;

                if (dspTaskManager != null)
                {
                    operation.DspTaskManager.AverageUsage = dspTaskManager.dsp_load_avg;
                    operation.DspTaskManager.PeakUsage = dspTaskManager.dsp_load_peak;
                    operation.DspTaskManager.OperatingState = dspTaskManager.dsp_state;
                }

                if (e.payload.readings.meters.source_selection != null)
                {
                    // Capacity is preset to the incoming count, so the list does not grow one
                    // element at a time while each wire entry is added in order.
                    operation.SourceSelection.Capacity = e.payload.readings.meters.source_selection.Count;

                    // Each wire source-selection entry carries four fixed source slots, suffixed
                    // _0 to _3, which map in order onto the First to Fourth sources.
                    foreach (SourceSelection source in e.payload.readings.meters.source_selection)
                    {
                        var sourceSelection = new ReadingsMetersOperation.SourceSelectionValue();

                        sourceSelection.FirstSource.Values.Peak = source.meter_peak_0;
                        sourceSelection.FirstSource.Values.Rms = source.meter_rms_0;
                        sourceSelection.FirstSource.States.Presence = source.signal_presence_0;
                        sourceSelection.FirstSource.States.Clip = source.signal_clipping_0;

                        sourceSelection.SecondSource.Values.Peak = source.meter_peak_1;
                        sourceSelection.SecondSource.Values.Rms = source.meter_rms_1;
                        sourceSelection.SecondSource.States.Presence = source.signal_presence_1;
                        sourceSelection.SecondSource.States.Clip = source.signal_clipping_1;
                        
                        sourceSelection.ThirdSource.Values.Peak = source.meter_peak_2;
                        sourceSelection.ThirdSource.Values.Rms = source.meter_rms_2;
                        sourceSelection.ThirdSource.States.Presence = source.signal_presence_2;
                        sourceSelection.ThirdSource.States.Clip = source.signal_clipping_2;

                        sourceSelection.FourthSource.Values.Peak = source.meter_peak_3;
                        sourceSelection.FourthSource.Values.Rms = source.meter_rms_3;
                        sourceSelection.FourthSource.States.Presence = source.signal_presence_3;
                        sourceSelection.FourthSource.States.Clip = source.signal_clipping_3;
                        
                        sourceSelection.SelectedBackup = source.selected_backup;

                        operation.SourceSelection.Add(sourceSelection);
                    }
                }

                if (e.payload.readings.meters.input_matrix != null)
                {
                    // Input and pre-input matrix entries keep only the post peak and RMS meters.
                    // List order follows the wire order.
                    operation.InputMatrix.Capacity = e.payload.readings.meters.input_matrix.Count;

                    foreach (InputMatrix matrix in e.payload.readings.meters.input_matrix)
                    {
                        operation.InputMatrix.Add(new ReadingsMetersOperation.InputMatrixValue
                        {
                            Peak = matrix.meter_post_peak,
                            Rms = matrix.meter_post_rms
                        });
                    }
                }

                if (e.payload.readings.meters.pre_input_matrix != null)
                {
                    operation.PreInputMatrix.Capacity = e.payload.readings.meters.pre_input_matrix.Count;

                    foreach (var matrix in e.payload.readings.meters.pre_input_matrix)
                    {
                        operation.PreInputMatrix.Add(new ReadingsMetersOperation.PreInputMatrixValue
                        {
                            Peak = matrix.meter_post_peak,
                            Rms = matrix.meter_post_rms
                        });
                    }
                }

                if (e.payload.readings.meters.output_process != null)
                {
                    operation.OutputProcess.Capacity = e.payload.readings.meters.output_process.Count;

                    foreach (var process in e.payload.readings.meters.output_process)
                    {
                        // Each output process entry copies the voltage and current meters and the
                        // limiter gain reductions. is_damping_instable is turned into a bool, with
                        // any nonzero value counting as unstable.
                        var outputProcess = new ReadingsMetersOperation.OutputProcessValue
                        {
                            // Values
                            Peak = process.meter_v_post_peak,
                            Rms = process.meter_v_post_rms,

                            IPeak = process.meter_i_post_peak,
                            IRms = process.meter_i_post_rms,

                            NominalImpedance = process.nominal_impedence,
                            Headroom = process.meter_headroom,
                            IsDampingUnstable = (process.is_damping_instable != 0),
                            SoaGainReductionThermalLimiter = process.soa_gain_reduction_thermal_limiter,
                            SoaGainReductionVoltageHfLimiter = process.soa_gain_reduction_voltage_hf_limiter,
                            SoaGainReductionCurrentPeakSdLimiter = process.soa_gain_reduction_current_peak_sd_limiter,
                            SoaGainReductionCurrentRmsLimiter = process.soa_gain_reduction_current_rms_limiter,
                            SoaGainReductionCurrentClampLimiter = process.soa_gain_reduction_current_clamp_limiter,
                            SoaGainReductionPowerLimiter = process.soa_gain_reduction_power_limiter,
                            UserGainReductionCurrentLimiterRms = process.user_gain_reduction_current_rms_limiter,
                            UserGainReductionPowerLimiter = process.user_gain_reduction_power_limiter,
                            UserGainReductionVoltageLimiterPeak = process.user_gain_reduction_voltage_peak_limiter,
                            UserGainReductionVoltageLimiterRms = process.user_gain_reduction_voltage_rms_limiter,
                            UserGainReductionVoltageClampLimiter = process.user_gain_reduction_voltage_clamp_limiter,
                            UserGainReductionClipLimiter = process.user_gain_reduction_clip_limiter,
                            UserGainReductionCurrentClamp = process.user_gain_reduction_current_clamp_limiter,
                            UserGainReductionThermalLimiter = process.user_gain_reduction_thermal_limiter,
                            UserGainReductionConstrainedLimiter = process.user_gain_reduction_refgov_gain,
                            UserGainReductionConstrainedLimiterI = process.user_gain_reduction_refgov_gain_i,
                            UserGainReductionConstrainedLimiterV = process.user_gain_reduction_refgov_gain_v,
                            UserGainReductionConstrainedLimiterX = process.user_gain_reduction_refgov_gain_x,
                            SpareFloat = process.spare_spare_float,
                            SpareInt = process.spare_spare_int,
                            SignalClipping = process.signal_clipping,
                            SignalPresence = process.signal_presence,
                            UserGainReductionTotal = process.user_gain_reduction_total
                        };

                        // The dynamic EQ gain reductions are optional. When they are absent, the
                        // list stays empty.
                        var dynamicEqGR = process.gain_reduction_dynamic_eq;

                        if (dynamicEqGR != null)
                        {
                            outputProcess.DynamicEqFiltersGainReduction.Capacity = dynamicEqGR.Length;

                            foreach (var gr in dynamicEqGR)
                            {
                                outputProcess.DynamicEqFiltersGainReduction.Add(gr);
                            }
                        }

                        // Validation runs after the dynamic EQ values are added, so the checks
                        // cover the complete entry.
                        outputProcess.ValidateGainReductions();

                        operation.OutputProcess.Add(outputProcess);
                    }
                }

                if (e.payload.readings.meters.fast_ali != null)
                {
                    // The numeric poe_type is cast directly to the PoEType enum, so the numeric
                    // values have to match.
                    operation.Ali.PoEType = (DalroVio.Audio.Common.Flexa.Enums.PoEType)e.payload.readings.meters.fast_ali.poe_type;
                }
            }
            // This is outside the null checks, so exactly one operation is produced for every
            // envelope.
            yield return operation;
        }

        /// <summary>
        /// This handler reverses the usual filter. It yields an ExternalClientChangeOperation only
        /// when an external message reports a successful speaker-preset load. Replies to this
        /// client and failed loads yield nothing.
        /// </summary>
        private static IEnumerable<Operation> HandleLoadSpOperation(FlexaConversionContext context, Envelope e){
            if (IsExternalMessage(e)){
                if (e.payload.specialAction.loadSPResponse.result == Result.Success){
                    yield return new ExternalClientChangeOperation(false);
                }
            }
        }

        

        /// <summary>
        /// Converts a live impedance reply into an operation for the reported channel. The
        /// operation carries one sample built from four parallel series.
        /// </summary>
        private static IEnumerable<Operation> HandleGetLiveImpedanceOperation(FlexaConversionContext context, Envelope e){
            if (IsExternalMessage(e))
                yield break;

            var operation = new GetLiveImpedanceOperation((int)e.payload.specialAction.getLiveImpedanceResponse.channel);
            // The frequency, magnitude, phase and variance arrays are copied into lists in the
            // same order. Index i of each list describes the same measurement point.
            var frequency = e.payload.specialAction.getLiveImpedanceResponse.frequency.ToList();
            var magnitude = e.payload.specialAction.getLiveImpedanceResponse.magnitude.ToList();
            var phase = e.payload.specialAction.getLiveImpedanceResponse.phase.ToList();
            var variance = e.payload.specialAction.getLiveImpedanceResponse.variance.ToList();
            operation.Sample = new LiveImpedanceSample(frequency,magnitude,phase,variance);
            Console.WriteLine("===>>> Got LiveImpedance for channel " + operation.Channel);
            yield return operation;
        }
        
        /// <summary>
        /// Reports whether a live impedance reset succeeded. A missing reply is treated the same as
        /// a failed result.
        /// </summary>
        private static IEnumerable<Operation> HandleResetLiveImpedanceOperation(FlexaConversionContext context, Envelope e)
        {
            if (IsExternalMessage(e))
                yield break;

            var operation = new ResetLiveImpedanceOperation();
            
            // The null check comes first, so a reply without resetLiveImpedanceResponse sets IsOk
            // to false instead of throwing.
            if (e.payload.specialAction.resetLiveImpedanceResponse != null && e.payload.specialAction.resetLiveImpedanceResponse.result == Result.Success)
            {
                operation.IsOk = true;
            }
            else
            {
                operation.IsOk = false;
            }
                
            Console.WriteLine("===>>> Reset LiveImpedance. IsOk: "+ operation.IsOk);
            yield return operation;
        }
        
        /// <summary>
        /// Reports the set-time result on a SetTimeOperation. IsOk is true only when
        /// setTimeResponse is present and reports Result.Success.
        /// </summary>
        private static IEnumerable<Operation> HandleSetTimeOperation(FlexaConversionContext context, Envelope e)
        {
            if (IsExternalMessage(e))
                yield break;

            var operation = new SetTimeOperation();

            if (e.payload.specialAction.setTimeResponse != null && e.payload.specialAction.setTimeResponse.result == Result.Success)
            {
                operation.IsOk = true;
            }
            else
            {
                operation.IsOk = false;
            }

            Console.WriteLine("===>>> Set Time. IsOk: " + operation.IsOk);
            yield return operation;
        }

    }
}

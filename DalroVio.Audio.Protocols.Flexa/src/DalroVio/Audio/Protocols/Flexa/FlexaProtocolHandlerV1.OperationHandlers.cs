/*
 * Turns decoded Flexa protocol envelopes into the program's Operation objects for the handler
 * class. Every handler here is a static iterator that takes the conversion context and one
 * envelope. None of these handlers reads the context. Because they use yield, no envelope field is
 * read until the caller enumerates the result, so a null access or parse exception appears during
 * enumeration rather than at the call. Telemetry envelopes (slow readings, alarms) are copied
 * field by field into typed operations. Special-action responses become ReportAccept, ReportReject
 * or a typed result operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using DalroVio.Entities;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Entities.Firmware;
using DalroVio.Audio.Common.Operations;
using static Flexa.Protocol.Readings.Slows;
using DalroVio.Audio.Protocols.Flexa.protobuf.v1;
using Envelope = Flexa.Protocol.Envelope;
using Result = Flexa.Protocol.Result;
using CallOperation = DalroVio.Audio.Common.Flexa.Operations.CallOperation;
using static Flexa.Protocol.SpecialAction;

namespace DalroVio.Audio.Protocols.Flexa
{
    public partial class FlexaProtocolHandlerV1 : FlexaProtocolHandlerBase
    {
        #region Handlers

        /// <summary>
        /// Handles the Readings Slows Operations.
        /// </summary>
        /// <param name="context">The conversion context, must not be null.</param>
        /// <param name="e">The envelope, must not be null.</param>
        private static IEnumerable<Operation> HandleEventReadingsSlowsOperation(FlexaConversionContext context, Envelope e)
        {

            // The operation is created before any payload check, so the method yields exactly one
            // ReadingsSlowOperation on every path. If the payload chain is missing, that operation
            // carries only the defaults its constructor sets.
            var op = new ReadingsSlowOperation();

            // This guard covers only payload, readings and slows. Each sub-message below has its
            // own null check, except the ali block, which is read directly.
            if (e.payload != null && e.payload.readings != null && e.payload.readings.slows != null)
            {
                // The ali power-supply values are copied one to one, averages and peaks alike,
                // with no scaling or conversion. The op.Ali target is used as-is, so it must
                // already exist on a fresh ReadingsSlowOperation.
                op.Ali.ActivePowerPeak = e.payload.readings.slows.ali.active_power_peak;
                op.Ali.Fan1Peak = e.payload.readings.slows.ali.fan1_peak;
                op.Ali.Fan2Peak = e.payload.readings.slows.ali.fan2_peak;
                op.Ali.FullHalfBridge = e.payload.readings.slows.ali.full_half_bridge;
                op.Ali.TempAuxAvg = e.payload.readings.slows.ali.temp_aux_avg;
                op.Ali.TempAuxPeak = e.payload.readings.slows.ali.temp_aux_peak;
                op.Ali.TempMosLeftAvg = e.payload.readings.slows.ali.temp_mos_left_avg;
                op.Ali.TempMosLeftPeak = e.payload.readings.slows.ali.temp_mos_left_peak;
                op.Ali.TempMosRightAvg = e.payload.readings.slows.ali.temp_mos_right_avg;
                op.Ali.TempMosRightPeak = e.payload.readings.slows.ali.temp_mos_right_peak;
                op.Ali.TempTrasfAvg = e.payload.readings.slows.ali.temp_trasf_avg;
                op.Ali.TempTrasfPeak = e.payload.readings.slows.ali.temp_trasf_peak;
                op.Ali.TempTrasfPfcAvg = e.payload.readings.slows.ali.temp_trasf_pfc_avg;
                op.Ali.TempTrasfPfcPeak = e.payload.readings.slows.ali.temp_trasf_pfc_peak;
                op.Ali.V15StdbyPPeak = e.payload.readings.slows.ali.v15_stdby_p_peak;
                op.Ali.V15PPeak = e.payload.readings.slows.ali.v15_p_peak;
                op.Ali.V15NPeak = e.payload.readings.slows.ali.v15_n_peak;
                op.Ali.V18NPeak = e.payload.readings.slows.ali.v18_n_peak;
                op.Ali.V18PPeak = e.payload.readings.slows.ali.v18_p_peak;
                op.Ali.V24Peak = e.payload.readings.slows.ali.v24_peak;
                op.Ali.VccNPeak = e.payload.readings.slows.ali.vcc_n_peak;
                op.Ali.VccPPeak = e.payload.readings.slows.ali.vcc_p_peak;
                op.Ali.VMainsPeak = e.payload.readings.slows.ali.v_mains_peak;
                op.Ali.VRectPeak = e.payload.readings.slows.ali.v_rect_peak;
                op.Ali.IMainsPeak = e.payload.readings.slows.ali.i_mains_peak;
                op.Ali.VMainsRms = e.payload.readings.slows.ali.v_mains_rms;
                op.Ali.VRectRms = e.payload.readings.slows.ali.v_rect_rms;
                op.Ali.IMainsRms = e.payload.readings.slows.ali.i_mains_rms;
                op.Ali.VExtPeak = e.payload.readings.slows.ali.v_ext_peak;

                // Adds one AmpliValue per ampli entry, keeping device order, so a list index
                // matches the amplifier index in the message. The rail_* source fields are stored
                // under the Rail*Peak names.
                if (e.payload.readings.slows.ampli != null)
                {
                    foreach (var amp in e.payload.readings.slows.ampli)
                    {
                        op.Ampli.Add(new ReadingsSlowOperation.AmpliValue()
                        {
                            OverCurrentChA = amp.over_current_ch_a,
                            OverCurrentChB = amp.over_current_ch_b,
                            RailNPeakChA = amp.rail_n_ch_a,
                            RailPPeakChA = amp.rail_p_ch_a,
                            RailNPeakChB = amp.rail_n_ch_b,
                            RailPPeakChB = amp.rail_p_ch_b,
                            TempChAAvg = amp.temp_ch_a_avg,
                            TempChAPeak = amp.temp_ch_a_peak,
                            TempChBAvg = amp.temp_ch_b_avg,
                            TempChBPeak = amp.temp_ch_b_peak,

                            AuxCurrentP = amp.i_aux_p,
                            AuxCurrentN = amp.i_aux_n,
                        });
                    }
                }

                // The usage figures are copied directly. The two optional fields below use the
                // ShouldSerialize check so that an unset field becomes null instead of the field
                // type's default.
                if (e.payload.readings.slows.arm_info_slow != null)
                {
                    op.ArmInfoSlow.CpuUsage = e.payload.readings.slows.arm_info_slow.cpu_usage;
                    op.ArmInfoSlow.DiskUsage = e.payload.readings.slows.arm_info_slow.disk_usage;
                    op.ArmInfoSlow.MemoryUsage = e.payload.readings.slows.arm_info_slow.memory_usage;
                    // ShouldSerializecloud_gateway_enabled returning false leaves
                    // CloudGatewayEnabled null, which consumers can tell apart from an explicit
                    // false.
                    op.ArmInfoSlow.CloudGatewayEnabled = e.payload.readings.slows.arm_info_slow.ShouldSerializecloud_gateway_enabled() ? e.payload.readings.slows.arm_info_slow.cloud_gateway_enabled : null;
                    op.ArmInfoSlow.TemperaturePercenage = e.payload.readings.slows.arm_info_slow.ShouldSerializetemp_perc() ? e.payload.readings.slows.arm_info_slow.temp_perc : null;
                }

                if (e.payload.readings.slows.adlink != null)
                {
                    op.AdLink.Temp1Peak = e.payload.readings.slows.adlink.temp_1_peak;
                    op.AdLink.Temp2Peak = e.payload.readings.slows.adlink.temp_2_peak;
                    op.AdLink.TempUpPeak = e.payload.readings.slows.adlink.temp_up_peak;
                }

                if (e.payload.readings.slows.external != null)
                {
                    op.External.TempAmbPeak = e.payload.readings.slows.external.temp_amb_peak;
                }

                // ext_state feeds several targets at once: the standby flag, the generic hardware
                // fault alarm, and three Ali statuses converted from protocol values by the
                // To*Status helpers.
                if (e.payload.readings.slows.ext_state != null)
                {
                    op.IsStandbyActive = e.payload.readings.slows.ext_state.standby;

                    op.AlarmStatus.GenericHwFault = e.payload.readings.slows.ext_state.generic_hw_fault;
                    op.Ali.MainsStatus = e.payload.readings.slows.ext_state.mains.ToMainsStatus();
                    op.Ali.FanStatus = e.payload.readings.slows.ext_state.fan.ToFanStatus();
                    op.Ali.PowerSupplyStatus = e.payload.readings.slows.ext_state.power_supply.ToPowerSupplyStatus();
                }

                if (e.payload.readings.slows.digi != null)
                {
                    op.Digi.TempDdrPeak = e.payload.readings.slows.digi.temp_ddr_peak;
                    op.Digi.TempUpPeak = e.payload.readings.slows.digi.temp_up_peak;
                }

                // One SourceSelectionValue per input source, in message order. The four pilot tone
                // detect and detected pairs are copied as separate properties, not as an array.
                if (e.payload.readings.slows.source_selection != null)
                {
                    foreach (var source in e.payload.readings.slows.source_selection)
                    {
                        op.SourceSelection.Add(new ReadingsSlowOperation.SourceSelectionValue()
                        {
                            Aes3Carrier = source.aes3_carrier,
                            PilotToneDetectActual0 = source.pilot_tone_detect_actual_0,
                            PilotToneDetectActual1 = source.pilot_tone_detect_actual_1,
                            PilotToneDetectActual2 = source.pilot_tone_detect_actual_2,
                            PilotToneDetectActual3 = source.pilot_tone_detect_actual_3,
                            PilotToneDetectedActual0 = source.pilot_tone_detected_actual_0,
                            PilotToneDetectedActual1 = source.pilot_tone_detected_actual_1,
                            PilotToneDetectedActual2 = source.pilot_tone_detected_actual_2,
                            PilotToneDetectedActual3 = source.pilot_tone_detected_actual_3,
                            HiPassFreq = source.hi_pass_freq,
                            SelectedBackup = source.selected_backup,
                            ForceAux = (source.ShouldSerializeforce_aux() && source.force_aux == 1)
                        });
                    }
                }

                // One OutputProcessValue per output channel. Each RMS reading is paired with its
                // validity flag so consumers can ignore readings the device marks as not valid.
                if (e.payload.readings.slows.output_process != null)
                {
                    foreach (var output in e.payload.readings.slows.output_process)
                    {
                        op.OutputProcess.Add(new ReadingsSlowOperation.OutputProcessValue()
                        {
                            PilotToneDetectionRms = output.pilot_tone_detection_rms,
                            PilotToneDetectedRms = output.pilot_tone_detected,
                            PilotToneDetectionRmsIsValid = output.pilot_tone_validity,
                            PilotToneDetectionImpedanceRms = output.pilot_tone_detection_impedence_rms,
                            PilotToneDetectedImpedanceRms = output.pilot_tone_detected_impedence,
                            PilotToneDetectionImpedanceRmsIsValid = output.pilot_tone_impedance_validity,
                            DetectionNominalImpedanceRms = output.detection_nominal_impedence_rms,
                            DetectedNominalImpedanceRms = output.detected_nominal_impedence,
                            DetectionNominalImpedanceRmsIsValid = output.nominal_impedance_validity,
                            LoadImpedanceMeasured = output.load_impadance_value,
                            IsLoadImpedanceBusy = output.load_impadance_busy,
                            DipSwitch = output.dip_switch
                        });
                    }
                }

                if (e.payload.readings.slows.preoutput_process != null)
                {
                    foreach (var preoutput in e.payload.readings.slows.preoutput_process)
                    {
                        op.PreOutputProcess.Add(new ReadingsSlowOperation.PreOutputProcessValue()
                        {
                            ExternalGain = preoutput.external_gain
                        });
                    }
                }

                // Each module entry becomes one EnergySaveSwitchValue. IsEnabled comes from the
                // module's DIP switch, and IsActive from its current energy-save state.
                if (e.payload.readings.slows.module != null)
                {
                    foreach (var module in e.payload.readings.slows.module)
                    {
                        op.EnergySaveSwitch.Add(new ReadingsSlowOperation.EnergySaveSwitchValue()
                        {
                            IsEnabled = module.dip_switch_energy_save,
                            IsActive = module.energy_save
                        });
                    }
                }

                if (e.payload.readings.slows.ext_alarm_slow != null)
                {
                    // Any exception in this block is caught and discarded. Alarm fields and
                    // channel entries assigned before the failure stay set, so
                    // ChannelAlarmStatuses may hold fewer entries than the device reported, and
                    // the operation is still yielded.
                    try
                    {
                        // Mains phase count is read from ali here, inside the alarm block, so it
                        // is set only when ext_alarm_slow is present.
                        op.Ali.MainsPhases = e.payload.readings.slows.ali.mains_n_phases;

                        op.AlarmStatus.Fan = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_fan;
                        op.AlarmStatus.GlobalAd = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_ad;
                        op.AlarmStatus.GlobalDa = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_da;
                        op.AlarmStatus.HighOverTemperature = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_high_over_temperature;
                        op.AlarmStatus.ModerateOverTemperature = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_moderate_over_temperature;
                        op.AlarmStatus.PowerSupplyMainPhases = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_mains_phases;

                        op.AlarmStatus.DigiTempStatus = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_temp_digi;
                        op.AlarmStatus.PsTempAlarmStatus = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_temp_ps;
                        op.AlarmStatus.VAuxAlarmStatus = e.payload.readings.slows.ext_alarm_slow.ext_alarm_global_vaux;

                        // Output and input channel states come from ext_state, which is
                        // independent of ext_alarm_slow and may be null. The null-conditional lets
                        // the loop run without per-channel state.
                        var outputs = e.payload.readings.slows.ext_state?.output_channels;
                        var inputs = e.payload.readings.slows.ext_state?.input_channels;
                        // The channel count comes from the ext_alarm_iaux array alone. The other
                        // alarm arrays are read with ElementAtOrDefault, so a shorter array gives
                        // its element type's default. Example: with iaux of length 4 and in_clip
                        // of length 2, channels 2 and 3 get the default Clip.
                        for (var i = 0; i < e.payload.readings.slows.ext_alarm_slow.ext_alarm_iaux.Length; i++)
                        {
                            var value = new ReadingsSlowOperation.ChannelAlarmStatus();
                            value.Clip = e.payload.readings.slows.ext_alarm_slow.ext_alarm_in_clip.ElementAtOrDefault(i);
                            value.IAux = e.payload.readings.slows.ext_alarm_slow.ext_alarm_iaux.ElementAtOrDefault(i);
                            value.Other = e.payload.readings.slows.ext_alarm_slow.ext_alarm_other.ElementAtOrDefault(i);
                            value.SoaThermal = e.payload.readings.slows.ext_alarm_slow.ext_alarm_soa_thermal.ElementAtOrDefault(i);
                            value.Temp = e.payload.readings.slows.ext_alarm_slow.ext_alarm_temp.ElementAtOrDefault(i);
                            value.VRail = e.payload.readings.slows.ext_alarm_slow.ext_alarm_vrail.ElementAtOrDefault(i);
                            value.LowLoadProt = e.payload.readings.slows.ext_alarm_slow.ext_alarm_low_load_prot.ElementAtOrDefault(i);

                            // When the output channel list is shorter than the alarm arrays,
                            // ElementAtOrDefault returns null and the null-conditional leaves each
                            // of these fields null for that channel.
                            if (outputs != null)
                            {
                                value.PilotToneVoltage = outputs.ElementAtOrDefault(i)?.pilot_tone_voltage;
                                value.LoadMonitor = outputs.ElementAtOrDefault(i)?.load_monitor;
                                value.LoadDetect = outputs.ElementAtOrDefault(i)?.load_detect;
                                value.Protection = outputs.ElementAtOrDefault(i)?.protection;
                                value.ProtectionThermalLimiting = outputs.ElementAtOrDefault(i)?.protection_thermal_limiting;
                                value.ProtectionUnrecoverable = outputs.ElementAtOrDefault(i)?.protection_unrecoverable;
                                value.GenericLoadAlarm = outputs.ElementAtOrDefault(i)?.generic_load_alarm;
                            }
                            // The input pilot tone flag follows the same rule: null when there are
                            // no input states or too few entries.
                            if (inputs != null)
                            {
                                value.PilotToneDetect = inputs.ElementAtOrDefault(i)?.pilot_tone_detect;
                            }

                            op.ChannelAlarmStatuses.Add(value);
                        }
                    }
                    catch
                    {
                    }
                }

                // Harmonica is replaced by a new object only when conf_slow is present. The four
                // update and version fields become null when unset, while the three mode flags are
                // copied directly.
                if (e.payload.readings.slows.conf_slow != null)
                {
                    var conf_slow = e.payload.readings.slows.conf_slow;
                    op.Harmonica = new ReadingsSlowOperation.HarmonicaValue()
                    {
                        UpdateEnabled = conf_slow.ShouldSerializeharmonica_update_enabled() ? conf_slow.harmonica_update_enabled : null,
                        UpdatePercent = conf_slow.ShouldSerializeharmonica_update_percent() ? conf_slow.harmonica_update_percent : null,
                        CurrentVersion = conf_slow.ShouldSerializeharmonica_current_version() ? conf_slow.harmonica_current_version : null,
                        AvailableVersion = conf_slow.ShouldSerializeharmonica_available_version() ? conf_slow.harmonica_available_version : null,
                        Enabled = conf_slow.harmonica_mode_enabled,
                        DiscoveryEnabled = conf_slow.harmonica_discovery_enabled,
                        Present = conf_slow.harmonica_is_present
                    };
                }
            }

            yield return op;
        }

        private static IEnumerable<Operation> HandleEventAlarmsOperation(FlexaConversionContext context, Envelope e)
        {
            // The numeric code is turned into its decimal string and parsed by Enum.Parse. A
            // numeric string parses even when no named member has that value, so for example code
            // 57 becomes (AlarmCodeEnum)57 rather than throwing.
            var alarmCode = (AlarmCodeEnum)Enum.Parse(typeof(AlarmCodeEnum), ((int)e.payload.alarm.code).ToString());
            AlarmOperation op;
            // The High_CorePowerLevel_reached code produces a CallOperation, which is assignable
            // to AlarmOperation, so the shared assignments below fill it the same way.
            if (alarmCode == AlarmCodeEnum.High_CorePowerLevel_reached)
            {
                op = new CallOperation();
            }
            else
            {
                op = new AlarmOperation();
            }

            op.AlarmCode = alarmCode;
            // Only the three listed statuses are mapped. Any other status value leaves AlarmStatus
            // at the value the operation's constructor gives it.
            switch (e.payload.alarm.status)
            {
                case global::Flexa.Protocol.Alarm.Status.AlarmStatusNormal:
                    op.AlarmStatus = AlarmSeverity.Normal;
                    break;
                case global::Flexa.Protocol.Alarm.Status.AlarmStatusWarning:
                    op.AlarmStatus = AlarmSeverity.Warning;
                    break;
                case global::Flexa.Protocol.Alarm.Status.AlarmStatusDanger:
                    op.AlarmStatus = AlarmSeverity.Danger;
                    break;
            }
            
            // The alarmed index and raw value are copied unchanged, so the consumer works out
            // which channel or module the index points to.
            op.AlarmedIndex = e.payload.alarm.index;
            op.Value = e.payload.alarm.value;

            yield return op;
        }

        #region Play

        private static IEnumerable<Operation> HandleGetListPlayOperations(FlexaConversionContext context, Envelope e)
        {
            // Each link of the chain down to the file list is checked, and a missing link produces
            // a single ReportReject with no list operation. An empty but present list still
            // produces an operation with an empty AudioFileList.
            if (e == null || e.payload == null || e.payload.specialAction == null || e.payload.specialAction.getListPlayresponse == null || e.payload.specialAction.getListPlayresponse.list == null)
            {
                yield return new ReportReject("Invalid envelope");
                yield break;
            }

            var op = new GetListPlayOperation();

            // Each device entry becomes one FlexaAudioFile built from its name and description,
            // and the device's order is kept.
            foreach (var playFile in e.payload.specialAction.getListPlayresponse.list)
            {
                op.AudioFileList.Add(new FlexaAudioFile(playFile.name, playFile.description));
            }

            yield return op;
        }

        private static IEnumerable<Operation> HandleRemovePlayOperations(FlexaConversionContext context, Envelope e)
        {
            // The envelope is not read. Receiving this response always yields a bare
            // RemovePlayOperation.
            var op = new RemovePlayOperation();

            yield return op;
        }

        private static IEnumerable<Operation> HandleArmPlayOperations(FlexaConversionContext context, Envelope e)
        {
            // Same as the removal handler: the envelope is not read and a bare ArmPlayOperation is
            // yielded.
            var op = new ArmPlayOperation();

            yield return op;
        }

        #endregion Play

        private static IEnumerable<Operation> HandleNetwotkingManagementOperations(FlexaConversionContext context, Envelope e)
        {
            // When IsExternalMessage reports the envelope as external, the sequence ends empty, so
            // no accept or reject is produced for it.
            if (IsExternalMessage(e))
            {
                yield break;
            }

            // The result here is a boolean, so a failed response yields a ReportReject whose text
            // is "False".
            if (e.payload.specialAction.networkingManagementResponse.result)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject(e.payload.specialAction.networkingManagementResponse.result.ToString());
            }

        }

        private static IEnumerable<Operation> HandleSetAudinateOperations(FlexaConversionContext context, Envelope e)
        {
            // Only Result.Success counts as acceptance. Any other Result value is rejected with
            // that value's enum name as the message.
            if (e.payload.specialAction.setdanteinfoResponse.result == Result.Success)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject(e.payload.specialAction.setdanteinfoResponse.result.ToString());
            }
        }

        private static IEnumerable<Operation> HandleAnyCommandOperations(FlexaConversionContext context, Envelope e)
        {
            if (e.payload.specialAction.anycommandResponse.result == Result.Success)
            {
                yield return new ReportAccept();
            }
            else
            {
                // The rejection text comes from specificError, not from result, so the reported
                // reason is the device's specific error code name.
                yield return new ReportReject(e.payload.specialAction.anycommandResponse.specificError.ToString());
            }
        }

        private static IEnumerable<Operation> HandleGetDiscoveryOperations(FlexaConversionContext context, Envelope e)
        {
            // The envelope is not read; an acknowledgement is always yielded.
            yield return new ReportAccept();
        }

        private static IEnumerable<Operation> HandleGetDanteInfoOperations(FlexaConversionContext context, Envelope e)
        {
            // As with discovery, this handler does not read the envelope and always yields
            // ReportAccept.
            yield return new ReportAccept();
        }

        private static IEnumerable<Operation> HandleGetAvailableDanteFirmwareOperations(FlexaConversionContext context, Envelope e)
        {
            var op = new GetAvailableDanteFirmwareOperation();

            var danteFwResponse = e.payload.specialAction.readdantefirmwareResponse;

            // A missing firmware response yields the operation with its default versions and
            // names, not a rejection, unlike the load and network status handlers.
            if (danteFwResponse == null)
            {
                yield return op;
                yield break;
            }

            FirmwareVersion parsed;
            // Each version falls back to FirmwareVersion.Empty when TryParse fails. The same out
            // variable is reused, and its value matters only in the branch where its own TryParse
            // returned true.
            op.AudinateVersion = FirmwareVersion.TryParse(danteFwResponse.audinate_ver, out parsed) ? parsed : FirmwareVersion.Empty;
            op.GarsalinVersion = FirmwareVersion.TryParse(danteFwResponse.garsalin_ver, out parsed) ? parsed : FirmwareVersion.Empty;

            // Configuration names are appended in device order. A null list leaves
            // ConfigurationsNames as the constructor created it.
            var names = danteFwResponse.name;
            if (names != null)
            {
                op.ConfigurationsNames.AddRange(names);
            }

            yield return op;
        }

        private static IEnumerable<Operation> HandleLoadDanteFirmwareOperations(FlexaConversionContext context, Envelope e)
        {
            // A missing response gives "Invalid response". A present but unsuccessful result gives
            // the fixed text "Action failed", without the result value.
            if (e.payload.specialAction.loaddantefirmwareResponse == null)
            {
                yield return new ReportReject("Invalid response");
                yield break;
            }

            if (e.payload.specialAction.loaddantefirmwareResponse.result == Result.Success)
            {
                yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject("Action failed");
            }
        }

        private static IEnumerable<Operation> HandleNetworkStatusOperations(FlexaConversionContext context, Envelope e)
        {
            var networkStatus = e.payload.specialAction.networkStatusResponse;
            // A missing networkStatusResponse yields only a ReportReject, and no
            // GetNetworkStatusOperation is built.
            if (networkStatus == null)
            {
                yield return new ReportReject("Invalid response");
                yield break;
            }

            var op = new GetNetworkStatusOperation();

            IPAddress discardIp;
            op.Gateway = string.IsNullOrWhiteSpace(networkStatus.gateway) || !IPAddress.TryParse(networkStatus.gateway, out discardIp) ? IPAddress.Any : discardIp;
            op.DNS = string.IsNullOrWhiteSpace(networkStatus.dns) || !IPAddress.TryParse(networkStatus.dns, out discardIp) ? IPAddress.Any : discardIp;
            // The NTP server string is copied without parsing, so it may hold a host name as well
            // as an address.
            op.NTP = networkStatus.ntpServer;

            // Each reported interface becomes one NetInterface, kept in device order, keyed by its
            // interface name.
            foreach (var inf in networkStatus.ips)
            {
                var netInt = new GetNetworkStatusOperation.NetInterface(inf.@interface);
                // MacAddress starts as PhysicalAddress.None, so a blank or unparsable MAC leaves
                // None instead of null.
                netInt.MacAddress = PhysicalAddress.None;
                if (!string.IsNullOrWhiteSpace(inf.macaddress))
                {
                    // The device is returning lowercase values, but .NET is failing for this input:
                    try
                    {
                        // Colons are swapped for dashes and the text is upper-cased before
                        // parsing. For example, "aa:bb:cc:dd:ee:ff" becomes "AA-BB-CC-DD-EE-FF". A
                        // parse exception falls back to None.
                        netInt.MacAddress = PhysicalAddress.Parse(inf.macaddress.Replace(':', '-').ToUpper());
                    }
                    catch (Exception)
                    {
                        netInt.MacAddress = PhysicalAddress.None;
                    }
                }

                netInt.Ip = string.IsNullOrWhiteSpace(inf.ip) || !IPAddress.TryParse(inf.ip, out discardIp) ? IPAddress.Any : discardIp;
                netInt.NetMask = string.IsNullOrWhiteSpace(inf.netmask) || !IPAddress.TryParse(inf.netmask, out discardIp) ? IPAddress.Any : discardIp;
                // Unlike IP and netmask, the interface gateway is assigned only when valid.
                // Otherwise it keeps whatever value the NetInterface constructor gave it, instead
                // of IPAddress.Any.
                if (!string.IsNullOrWhiteSpace(inf.gateway) && IPAddress.TryParse(inf.gateway, out discardIp))
                {
                    netInt.Gateway = discardIp;
                }
              
                op.Interfaces.Add(netInt);
            }
            
            yield return op;
        }

        private static IEnumerable<Operation> HandleSetBridgeModeOperations(FlexaConversionContext context, Envelope e)
        {
            // The envelope is not read. Any bridge-mode response yields an
            // ExternalClientChangeOperation built with false.
            yield return new ExternalClientChangeOperation(false);
        }

        private static IEnumerable<Operation> HandleSetLockSpPresetOperations(FlexaConversionContext context, Envelope e)
        {

            // External envelopes produce an empty sequence, as in the networking handler.
            if(IsExternalMessage(e))
            {
                yield break;
            }

            // Success is judged against Result.Success. A rejection carries the Result enum name
            // as its message.
            if (e.payload.specialAction.lockSPResponse.result == Result.Success)
            {
               yield return new ReportAccept();
            }
            else
            {
                yield return new ReportReject(e.payload.specialAction.lockSPResponse.result.ToString());
            }
        }

        #endregion Handlers
    }
}

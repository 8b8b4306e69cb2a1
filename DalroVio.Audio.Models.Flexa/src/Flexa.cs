/*
 * Copies one periodic telemetry snapshot from a ReadingsSlowOperation into the amplifier model's
 * remote-state properties. The handler first marks the operation handled and successful. It stops
 * early when the instance is initializing, busy or disposed, has no amplifier block, or the link
 * is down for a non-virtual operation. Otherwise it updates, in order, the power-supply readings
 * and alarms, the per-way alarms and mute codes, Harmonica status, temperature and system usage,
 * source selection, output and pre-output processing, energy-save modules and standby. It ends by
 * copying TempProtection and TempState onto the model. Most per-index loops run only to the
 * smaller of the incoming count and the local count.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Helper;
using DalroVio.Audio.Common.InstallSys;
using DalroVio.Audio.Common.InstallSys.Statuses;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Entities.AutoTests;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Audio.Entities.Wrappers.Interfaces;
using DalroVio.Audio.Common.Windows.Zones;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.Audio.Models.Flexa.Views;
using DalroVio.Events.Interfaces;
using DalroVio.FirmwareUpdate;
using DalroVio.Mathematics;
using DalroVio.WebSDK.SpeakerMate;
using System;
using System.Linq;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Entities;
using DalroVio.Audio.Windows.Speakers;

namespace DalroVio.Audio.Models.Flexa
{
    using Audio.Common.Equalizers;

    /// <summary>
    ///     Class Flexa.
    /// </summary>
    public abstract partial class Flexa
    {
        /// <summary>
        /// Readingses the slow operation handler.
        /// </summary>
        /// <param name="operation">The operation.</param>
        /// <returns>Boolean.</returns>
        protected virtual bool ReadingsSlowOperationHandler(ReadingsSlowOperation operation)
        {
            // Handled and Result are set to true before any guard, so every return path, early
            // ones included, reports success; the method itself also returns true on every path.
            operation.Result.Handled = true;
            operation.Result.Result = true;

            // While initializing, busy or disposed, no remote state is touched and the snapshot is
            // dropped.
            if (IsInitializing || IsBusy || Disposed)
            {
                return true;
            }

            // The amplifier block is read once into a local, so the null check and every later use
            // see the same reference for the whole call.
            FlexaWrapper model = m_amplifierBlock;
            if (model == null)
            {
                return true;
            }

            ReadingsSlowOperation op = operation;
            // A virtual operation is applied even when the link is inactive; a real operation is
            // applied only while IsLinkActive is true.
            if (!op.IsVirtualOperation && !IsLinkActive)
            {
                return true;
            }
            model.PowerSupply.TempAuxAvg.UpdateRemoteState(op.Ali.TempAuxAvg);
            model.PowerSupply.TempAuxPeak.UpdateRemoteState(op.Ali.TempAuxPeak);
            model.PowerSupply.TempMosLeftAvg.UpdateRemoteState(op.Ali.TempMosLeftAvg);
            model.PowerSupply.TempMosLeftPeak.UpdateRemoteState(op.Ali.TempMosLeftPeak);
            model.PowerSupply.TempMosRightAvg.UpdateRemoteState(op.Ali.TempMosRightAvg);
            model.PowerSupply.TempMosRightPeak.UpdateRemoteState(op.Ali.TempMosRightPeak);
            model.PowerSupply.TempTrasfAvg.UpdateRemoteState(op.Ali.TempTrasfAvg);
            model.PowerSupply.TempTrasfPeak.UpdateRemoteState(op.Ali.TempTrasfPeak);
            model.PowerSupply.TempTrasfPfcAvg.UpdateRemoteState(op.Ali.TempTrasfPfcAvg);
            model.PowerSupply.TempTrasfPfcPeak.UpdateRemoteState(op.Ali.TempTrasfPfcPeak);
            model.PowerSupply.V15PPeak.UpdateRemoteState(op.Ali.V15PPeak);
            model.PowerSupply.V15NPeak.UpdateRemoteState(op.Ali.V15NPeak);
            model.PowerSupply.V15StdbyPPeak.UpdateRemoteState(op.Ali.V15StdbyPPeak);
            model.PowerSupply.VExtPeak.UpdateRemoteState(op.Ali.VExtPeak);
            // Presence comes from a threshold on the peak, not from a device flag: a VExtPeak of
            // 16 gives true, and 15 or lower gives false.
            model.PowerSupply.VExtPeakPresence.UpdateRemoteState(op.Ali.VExtPeak > 15);
            model.PowerSupply.V18NPeak.UpdateRemoteState(op.Ali.V18NPeak);
            model.PowerSupply.V18PPeak.UpdateRemoteState(op.Ali.V18PPeak);
            model.PowerSupply.V24Peak.UpdateRemoteState(op.Ali.V24Peak);
            model.PowerSupply.VccNPeak.UpdateRemoteState(op.Ali.VccNPeak);
            model.PowerSupply.VccPPeak.UpdateRemoteState(op.Ali.VccPPeak);
            model.PowerSupply.VMainsPeak.UpdateRemoteState(op.Ali.VMainsPeak);

            // Mains presence is not read from a single field; Model.GetMainsPresenceStatus derives
            // it from the whole operation.
            model.PowerSupply.VMainsPresence.UpdateRemoteState(Model.GetMainsPresenceStatus(op));

            model.PowerSupply.IMainsPeak.UpdateRemoteState(op.Ali.IMainsPeak);
            model.PowerSupply.VRectPeak.UpdateRemoteState(op.Ali.VRectPeak);
            model.PowerSupply.VMainsRms.UpdateRemoteState(op.Ali.VMainsRms);
            model.PowerSupply.IMainsRms.UpdateRemoteState(op.Ali.IMainsRms);
            model.PowerSupply.VRectRms.UpdateRemoteState(op.Ali.VRectRms);
            model.PowerSupply.FullHalfBridge.UpdateRemoteState(op.Ali.FullHalfBridge);
            model.PowerSupply.Fan1Peak.UpdateRemoteState(op.Ali.Fan1Peak);
            model.PowerSupply.Fan2Peak.UpdateRemoteState(op.Ali.Fan2Peak);
            model.PowerSupply.ActivePowerPeak.UpdateRemoteState(op.Ali.ActivePowerPeak);
            model.PowerSupply.MainsPhasesAlarmStatus.UpdateRemoteState(op.AlarmStatus.PowerSupplyMainPhases);
            model.PowerSupply.MainsPhases.UpdateRemoteState(op.Ali.MainsPhases);

            // When the device sends no value for these nullable statuses, the default value of
            // their type is stored instead of keeping the previous state.
            model.PowerSupply.MainsStatus.UpdateRemoteState(op.Ali.MainsStatus ?? default);
            model.PowerSupply.FanStatus.UpdateRemoteState(op.Ali.FanStatus ?? default);
            model.PowerSupply.Status.UpdateRemoteState(op.Ali.PowerSupplyStatus ?? default);

            model.GenericHwFault.UpdateRemoteState(op.AlarmStatus.GenericHwFault);
            model.Digi.TempAlarmStatus.UpdateRemoteState(op.AlarmStatus.DigiTempStatus);
            model.PowerSupply.FanAlarmStatus.UpdateRemoteState(op.AlarmStatus.Fan);
            model.PowerSupply.AdConverterAlarmStatus.UpdateRemoteState(op.AlarmStatus.GlobalAd);
            model.PowerSupply.DaConverterAlarmStatus.UpdateRemoteState(op.AlarmStatus.GlobalDa);
            model.PowerSupply.HighOverTemperatureAlarmStatus.UpdateRemoteState(op.AlarmStatus.HighOverTemperature);
            model.PowerSupply.ModerateOverTemperatureAlarmStatus.UpdateRemoteState(op.AlarmStatus.ModerateOverTemperature);
            model.PowerSupply.TempAlarmStatus.UpdateRemoteState(op.AlarmStatus.PsTempAlarmStatus);
            model.PowerSupply.VAuxAlarmStatus.UpdateRemoteState(op.AlarmStatus.VAuxAlarmStatus);
            if (op.ChannelAlarmStatuses != null)
            {
                // The count is capped by this instance's Ways.Count. For example, 8 incoming
                // statuses and 4 ways update indexes 0 to 3 and ignore the rest, while 2 statuses
                // leave ways 2 and 3 unchanged.
                int alarmCount = Math.Min(op.ChannelAlarmStatuses.Count, Ways.Count);
                for (int i = 0; i < alarmCount; i++)
                {
                    model.Ways[i].ClipAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].Clip);
                    model.Ways[i].IAuxAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].IAux);
                    model.Ways[i].OtherAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].Other);
                    model.Ways[i].SoaThermalAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].SoaThermal);
                    model.Ways[i].TemperatureAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].Temp);
                    model.Ways[i].VRailAlarm.UpdateRemoteState(op.ChannelAlarmStatuses[i].VRail);
                    model.Ways[i].LowLoadProtection.UpdateRemoteState(op.ChannelAlarmStatuses[i].LowLoadProt);
                    // Nullable protection flags fall back to the default value of their type when
                    // the device omits them.
                    model.Ways[i].ThermalProtection.UpdateRemoteState(op.ChannelAlarmStatuses[i].ProtectionThermalLimiting ?? default);
                    model.Ways[i].ProtectionUnrecoverable.UpdateRemoteState(op.ChannelAlarmStatuses[i].ProtectionUnrecoverable ?? default);
                }
            }
            if (op.MuteCodes != null)
            {
                // Mute codes follow the same cap as the alarms, so surplus codes are ignored and
                // ways without a code keep their last value.
                int muteCount = Math.Min(op.MuteCodes.Count, Ways.Count);
                for (int j = 0; j < muteCount; j++)
                {
                    model.Ways[j].MuteAlarmCode.UpdateRemoteState(op.MuteCodes[j]);
                }
            }
           
            // Restricted == false is false when Harmonica is null, so this block runs only for an
            // existing, unrestricted Harmonica that has incoming data.
            if (op.Harmonica != null && Harmonica?.Restricted == false)
            {
                Harmonica?.IsEnabled.UpdateRemoteState(op.Harmonica.Enabled);
                Harmonica?.IsDiscoveryEnabled.UpdateRemoteState(op.Harmonica.DiscoveryEnabled);
                Harmonica?.IsPresent.UpdateRemoteState(op.Harmonica.Present);
                // Optional Harmonica fields are applied only when present; an absent field keeps
                // its previous remote state rather than being reset.
                if (op.Harmonica.UpdateEnabled.HasValue)
                {
                    Harmonica?.IsUpdateEnabled.UpdateRemoteState(op.Harmonica.UpdateEnabled.Value);
                }
                if (op.Harmonica.UpdatePercent.HasValue)
                {
                    Harmonica?.UpdatePercent.UpdateRemoteState(op.Harmonica.UpdatePercent.Value);
                }
                if (op.Harmonica.CurrentVersion != null)
                {
                    Harmonica?.CurrentVersion.UpdateRemoteState(op.Harmonica.CurrentVersion);
                }
                if (op.Harmonica.AvailableVersion != null)
                {
                    Harmonica?.AvailableVersion.UpdateRemoteState(op.Harmonica.AvailableVersion);
                }
            }
            // Only the first NumberOfOutputChannels / 2 entries of Ampli are used, and each
            // contributes the larger of its TempChAAvg and TempChBAvg. For example, 8 output
            // channels use 4 entries. With an empty Ampli the value starts at 0.0.
            double temperature = (op.Ampli.Count > 0) ? op.Ampli.Take(NumberOfOutputChannels / 2).Max(x => Math.Max(x.TempChAAvg, x.TempChBAvg)) : 0.0;
            // The value is then raised to the highest of the MOS peaks and the CPU figure, and
            // TemperatureCombined is used when present, otherwise TempCPU. For example, an
            // amplifier maximum of 45, MOS peaks of 50 and 48, a null combined value and a CPU
            // reading of 60 give 60.
            temperature = Math.Max(temperature, op.Ali.TempMosLeftPeak);
            temperature = Math.Max(temperature, op.Ali.TempMosRightPeak);
            temperature = Math.Max(temperature, op.ArmInfoSlow.TemperatureCombined ?? op.Ali.TempCPU);
            Temperature.UpdateRemoteState(temperature);
            // The device percentage is used when it is supplied. Otherwise it is computed from
            // Temperature.RemoteState, which is why this line must come after the temperature
            // update above.
            TemperaturePercentage.UpdateRemoteState(op.ArmInfoSlow.TemperaturePercenage ?? TemperatureHelper.ConvertDegreesToPercentage(this, Temperature.RemoteState));
            model.CpuUsage.UpdateRemoteState(op.ArmInfoSlow.CpuUsage);
            model.DiskUsage.UpdateRemoteState(op.ArmInfoSlow.DiskUsage);
            model.MemoryUsage.UpdateRemoteState(op.ArmInfoSlow.MemoryUsage);

            // The count is capped by the input channel count, and a null InputSource gives 0, so
            // no source is processed.
            int sourceCount = Math.Min(op.SourceSelection.Count, InputSource?.NumberOfChannels ?? 0);

            var iSource = InputSource;
            if (iSource?.ProcessingLines != null)
            {
                // AuxInputForced becomes true if any incoming entry requests ForceAux, including
                // entries beyond sourceCount.
                iSource.AuxInputForced.UpdateRemoteState(op.SourceSelection.Any(x => x.ForceAux));
                for (int j = 0; j < sourceCount; j++)
                {
                    // The AES3 source is matched by GlobalIndex equal to the loop index; a line
                    // with no such source skips the carrier update but still gets the rest.
                    var aes3Source = iSource.Sources.OfType<AES3SignalSource>().FirstOrDefault(x => x.GlobalIndex == j);
                    if (aes3Source != null)
                    {
                        aes3Source.Aes3Carrier.UpdateRemoteState(op.SourceSelection[j].Aes3Carrier);
                    }

                    // Every processing line below sourceCount must be a
                    // SourceSelectorSignalProcessingLine, because the explicit cast throws
                    // InvalidCastException for any other type.
                    SourceSelectorSignalProcessingLine sourceLine = (SourceSelectorSignalProcessingLine)iSource.ProcessingLines[j];

                    sourceLine.SourceSelector.HiPassFreq.UpdateRemoteState(op.SourceSelection[j].HiPassFreq);

                    // Each of the four selector slots reads the fields with the matching suffix 0
                    // to 3, and a missing slot is skipped. The flag ORs each slot's detected state
                    // after it has been updated.
                    bool isPilotTonePresent = false;
                    var sourceBlock = sourceLine.SourceSelector.FirstSource;
                    if (sourceBlock != null)
                    {
                        sourceBlock.PilotToneDetectActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectActual0);
                        sourceBlock.PilotToneDetectedActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectedActual0);
                        isPilotTonePresent |= sourceBlock.PilotToneDetectedActual.RemoteState;
                    }
                    sourceBlock = sourceLine.SourceSelector.SecondSource;
                    if (sourceBlock != null)
                    {
                        sourceBlock.PilotToneDetectActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectActual1);
                        sourceBlock.PilotToneDetectedActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectedActual1);
                        isPilotTonePresent |= sourceBlock.PilotToneDetectedActual.RemoteState;
                    }
                    sourceBlock = sourceLine.SourceSelector.ThirdSource;
                    if (sourceBlock != null)
                    {
                        sourceBlock.PilotToneDetectActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectActual2);
                        sourceBlock.PilotToneDetectedActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectedActual2);
                        isPilotTonePresent |= sourceBlock.PilotToneDetectedActual.RemoteState;
                    }
                    sourceBlock = sourceLine.SourceSelector.FourthSource;
                    if (sourceBlock != null)
                    {
                        sourceBlock.PilotToneDetectActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectActual3);
                        sourceBlock.PilotToneDetectedActual.UpdateRemoteState(op.SourceSelection[j].PilotToneDetectedActual3);
                        isPilotTonePresent |= sourceBlock.PilotToneDetectedActual.RemoteState;
                    }
                    // The alarm is raised only when pilot tone is enabled and no slot reported a
                    // detected tone. For example, Enable true with all four slots false gives
                    // true, and any slot true clears it.
                    sourceLine.SourceSelector.HasPilotToneAlarm.UpdateRemoteState(sourceLine.SourceSelector.PilotTone.Enable.EditableState && !isPilotTonePresent);
                }
            }

            // Output processing is capped by both the incoming list and Ways, so unmatched entries
            // on either side are left alone.
            int outputCount = Math.Min(op.OutputProcess.Count, Ways.Count);
            for (int k = 0; k < outputCount; k++)
            {
                var chan = Ways[k];
                var data = op.OutputProcess[k];

                chan.PilotToneDetectionRms.UpdateRemoteState(data.PilotToneDetectionRms);
                // The raw DipSwitch value from the device is cast directly to the DipSwitch enum.
                chan.ZDipSwitch.UpdateRemoteState((DipSwitch)data.DipSwitch);
                if (chan.PilotTone != null)
                {
                    chan.PilotTone.Amplitude.UpdateRemoteState(data.PilotToneDetectionRms);
                    // The out-of-bound and not-valid states are stored as the negation of the
                    // device's detected and valid flags.
                    chan.PilotTone.IsOutOfBound.UpdateRemoteState(!data.PilotToneDetectedRms);
                    chan.PilotTone.IsNotValid.UpdateRemoteState(!data.PilotToneDetectionRmsIsValid);
                }
                if (chan.LoadMonitor != null)
                {
                    chan.LoadMonitor.Amplitude.UpdateRemoteState(data.PilotToneDetectionImpedanceRms);
                    chan.LoadMonitor.IsNotValid.UpdateRemoteState(!data.PilotToneDetectionImpedanceRmsIsValid);
                    chan.LoadMonitor.IsOutOfBound.UpdateRemoteState(!data.PilotToneDetectedImpedanceRms);
                }
                if (chan.LoadDetect != null)
                {
                    // The nominal-impedance amplitude is reported only when the channel supports
                    // nominal impedance detection, and 0 otherwise; the out-of-bound and validity
                    // flags are updated in either case.
                    chan.LoadDetect.Amplitude.UpdateRemoteState(chan.SupportsNominalImpedanceDetection.EditableState ? data.DetectionNominalImpedanceRms : 0);
                    chan.LoadDetect.IsOutOfBound.UpdateRemoteState(!data.DetectedNominalImpedanceRms);
                    chan.LoadDetect.IsNotValid.UpdateRemoteState(!data.DetectionNominalImpedanceRmsIsValid);
                }
                // This is a plain property assignment, not a remote-state update.
                chan.IsImpedanceDiagnosisBusy = data.IsLoadImpedanceBusy;
            }

            // PreOutputProcessing.ProcessingLines.Count is read here; a null list counts as empty,
            // so the loop does not run.
            int preOutputCount = Math.Min(op.PreOutputProcess.Count, PreOutputProcessing.ProcessingLines?.Count ?? 0);
            for (int l = 0; l < preOutputCount; l++)
            {
                if (PreOutputProcessing.ProcessingLines != null)
                {
                    // The device sends the external gain as a linear value, and it is stored in
                    // dB. For example, a linear gain of 1.0 becomes 0 dB.
                    double externalGainDb = DalroVio.Mathematics.ConversionHelper.LinearToDB(op.PreOutputProcess[l].ExternalGain);
                    ((PreOutputProcessingLine)PreOutputProcessing.ProcessingLines[l]).ExternalGain.UpdateRemoteState(externalGainDb);
                }

            }
            // The loop runs over every incoming entry. Entries are ignored when EnergySave is null
            // or when their index is at or past the local ModulesStatus count.
            for (int m = 0; m < op.EnergySaveSwitch.Count; m++)
            {
                if (model.General.EnergySave != null && m < model.General.EnergySave.ModulesStatus.Count)
                {
                    model.General.EnergySave.ModulesStatus[m].Enabled.UpdateRemoteState(op.EnergySaveSwitch[m].IsEnabled);
                    model.General.EnergySave.ModulesStatus[m].Active.UpdateRemoteState(op.EnergySaveSwitch[m].IsActive);
                }
            }
            // Standby state is changed only when the snapshot carries it; a null value keeps the
            // previous state.
            if (op.IsStandbyActive != null)
            {
                model.General.StandbyActive.UpdateRemoteState(op.IsStandbyActive.Value);
            }

            // These two values are copied onto the model from this instance after all readings are
            // applied, by plain assignment rather than remote-state updates.
            model.TempProtection = TempProtection;
            model.TempState = TempState;
          
            return true;
        }
    }
}

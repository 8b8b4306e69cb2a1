/*
 * Turns operations coming from the device into updates on the Flexa model, mainly by copying a
 * meter snapshot into the amplifier block's remote states. The meters handler works through one
 * snapshot in a fixed order: power supply and DSP status, player inputs before the matrix, source
 * selector inputs, input matrix outputs, then per-way output data, and last the speaker meters.
 * Way input levels are read back from the input matrix values written earlier in the same call, so
 * the matrix section must run before the way loop. The other handlers only acknowledge their
 * operation or pass a status on to SetStatus.
 */
namespace DalroVio.Audio.Models.Flexa;

using DalroVio.Audio.Common.Flexa.Operations;
using DalroVio.Audio.Common.Interfaces;
using System;
using System.Linq;
using DalroVio.Collections.ObjectModel;

using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Flexa.Enums;
using DalroVio.Audio.Models.Flexa.Blocks;
using DalroVio.Audio.Models.Flexa.Extensions;
using DalroVio.Audio.Models.Flexa.Interfaces;
using DalroVio.DataMining.Interfaces;
using DalroVio.Entities;
using DalroVio.Mathematics;
using System.Threading;


public abstract partial class Flexa
{
    #region Event Handlers

    /// <summary>
    /// Every meters operation is marked handled and successful, even when nothing gets updated.
    /// Updates are skipped while initializing, busy or disposed, when no amplifier block exists,
    /// and when a non-virtual reading arrives while the link is inactive.
    /// </summary>
    private void readingsMetersOperationHandler(ReadingsMetersOperation operation)
    {
        // Writes one meter reading into a signal source. If the model implements
        // IHideInputMeterWhenSignalNotPresent and presence is false, peak and RMS are forced to
        // 0.0 so the meter shows empty, but the presence and clip flags are still written as
        // received.
        void UpdateSource(ISignalSource sourceToUpdate, ReadingsMetersOperation.MeterMonitor sourceMeter)
        {
            double peak;
            double rms;

            if (Model is IHideInputMeterWhenSignalNotPresent &&
                sourceMeter.States.Presence == false)
            {
                peak = 0.0;
                rms = 0.0;
            }
            else
            {
                peak = sourceMeter.Values.Peak;
                rms = sourceMeter.Values.Rms;
            }

            sourceToUpdate.VPeak.UpdateRemoteState(peak);
            sourceToUpdate.VRms.UpdateRemoteState(rms);
            sourceToUpdate.SignalPresence.UpdateRemoteState(sourceMeter.States.Presence);
            sourceToUpdate.SignalClip.UpdateRemoteState(sourceMeter.States.Clip);
        }

        // Whatever happen the operation is handled.
        operation.Result.Handled = true;
        // Both flags are set before the early returns, so the operation counts as handled on every
        // path.
        operation.Result.Result = true;


        // If we inside a block of we are not updating we do not send status updates
        if (IsInitializing || IsBusy || Disposed)
            return;

        // The field is read once into a local, so the rest of the method works on a single block
        // reference.
        var amplifierBlock = m_amplifierBlock;
        if (amplifierBlock == null)
            return;

        var receivedMetersData = operation;
        // Virtual operations are applied even without an active link, while real device readings
        // are dropped when the link is down.
        if (!receivedMetersData.IsVirtualOperation && !IsLinkActive)
            return;

        amplifierBlock.PowerSupply.PoEPresence.UpdateRemoteState(receivedMetersData.Ali.PoEType);

        amplifierBlock.PowerSupply.SoaGainReductionPowerLimiter.UpdateRemoteState(receivedMetersData.PowerSupply.SoaGainReductionPowerLimiter);
        amplifierBlock.PowerSupply.SoaGainReductionTempTrThermalLimiter.UpdateRemoteState(receivedMetersData.PowerSupply.SoaGainReductionTempTrLimiter);
        amplifierBlock.PowerSupply.SoaGainReductionTempRThermalLimiter.UpdateRemoteState(receivedMetersData.PowerSupply.SoaGainReductionTempRLimiter);
        amplifierBlock.PowerSupply.SoaGainReductionCurrentMainsLimiter.UpdateRemoteState(receivedMetersData.PowerSupply.SoaGainReductionCurrentMainsLimiter);

        // Models implementing IUseDspPeakAsAverage show the peak DSP usage in the average usage
        // slot.
        amplifierBlock.Digi.DspAverageUsage.UpdateRemoteState(Model is IUseDspPeakAsAverage
            ? receivedMetersData.DspTaskManager.PeakUsage
            : receivedMetersData.DspTaskManager.AverageUsage);

        amplifierBlock.Digi.DspOperatingState.UpdateRemoteState(receivedMetersData.DspTaskManager.OperatingState);
        // DSP enabled is true only when the operating state is exactly 0.
        amplifierBlock.Digi.DspEnabled.UpdateRemoteState(receivedMetersData.DspTaskManager.OperatingState == 0);

        // Bit 0 is checked before bit 1, so state 1 or 3 gives Warning, state 2 gives Alarm, and
        // state 0 gives Clear.
        amplifierBlock.DspLoadLevel = (Digi.DspOperatingState.RemoteState & 1) == 1
            ? AlarmSeverity.Warning
            : ((Digi.DspOperatingState.RemoteState & 2) == 2
                ? AlarmSeverity.Alarm
                : AlarmSeverity.Clear);

        // Pre Process Input Matrix 
        foreach (var player in amplifierBlock.InputSource.ProcessingLines.OfType<AudioPlayerSignalProcessingLine>())
        {
            // The player's GlobalIndex picks its entry in PreInputMatrix, and the entry's linear
            // values are converted to dB before they are stored.
            var i = player.GlobalIndex;
            var input = player.Input;
            if (input == null)
                continue;

            if (receivedMetersData.PreInputMatrix.Count > i)
            {
                input.VRms.UpdateRemoteState(receivedMetersData.PreInputMatrix[i].Rms.LinearToDB());
                input.VPeak.UpdateRemoteState(receivedMetersData.PreInputMatrix[i].Peak.LinearToDB());
            }
            else
            {
                // A player with no matching entry in the reading is shown at -60 dB instead of
                // keeping a stale value.
                input.VRms.UpdateRemoteState(-60.0d);
                input.VPeak.UpdateRemoteState(-60.0d);
            }
        }

        // First source selector, report the backup reading of the source selection
        var sourceSelectorLineCount = Math.Min(receivedMetersData.SourceSelection.Count, amplifierBlock.InputSource.NumberOfChannels);
        // The loop is bounded by the smaller of the reading count and the channel count, so
        // SourceSelection[i] stays in range. Processing lines that are not source selectors are
        // skipped.
        for (var i = 0; i < sourceSelectorLineCount; i++)
        {
            if (amplifierBlock.InputSource.ProcessingLines[i] is not SourceSelectorSignalProcessingLine sourceSelectorLine)
                continue;

            var sourceSelector = sourceSelectorLine.SourceSelector;
            sourceSelector.SelectedBackup.UpdateRemoteState(receivedMetersData.SourceSelection[i].SelectedBackup);

            var auxAnalog = sourceSelector.AuxAnalogSource;
            // When the aux input is forced, only the aux analog source is metered, using the slot
            // reading picked by the SelectedBackup value written just above from this same
            // snapshot. Values 0 to 3 map to the first through fourth source; any other value
            // gives null, and nothing is updated.
            if (auxAnalog != null && amplifierBlock.InputSource.AuxInputForced.RemoteState)
            {
                var sourceMeter = sourceSelector.SelectedBackup.RemoteState switch
                {
                    0 => receivedMetersData.SourceSelection[i].FirstSource,
                    1 => receivedMetersData.SourceSelection[i].SecondSource,
                    2 => receivedMetersData.SourceSelection[i].ThirdSource,
                    3 => receivedMetersData.SourceSelection[i].FourthSource,
                    _ => null
                };

                if (sourceMeter != null)
                {
                    UpdateSource(auxAnalog, sourceMeter);
                }
            }
            else if (sourceSelector.ManualSource.Restricted == false && sourceSelector.ManualSource.EditableState != 0)
            {
                var sourceToUpdate = sourceSelector.ActiveSource;
                if (sourceToUpdate != null)
                {
                    UpdateSource(sourceToUpdate, receivedMetersData.SourceSelection[i].FirstSource);
                }
            }
            else
            {
                // Otherwise each of the four slots that has a source assigned is updated from its
                // own reading.
                var sourceToUpdate = sourceSelector.FirstSource.Source.EditableState;
                if (sourceToUpdate != null)
                {
                    UpdateSource(sourceToUpdate, receivedMetersData.SourceSelection[i].FirstSource);
                }

                sourceToUpdate = sourceSelector.SecondSource.Source.EditableState;
                if (sourceToUpdate != null)
                {
                    UpdateSource(sourceToUpdate, receivedMetersData.SourceSelection[i].SecondSource);
                }

                sourceToUpdate = sourceSelector.ThirdSource.Source.EditableState;
                if (sourceToUpdate != null)
                {
                    UpdateSource(sourceToUpdate, receivedMetersData.SourceSelection[i].ThirdSource);
                }

                sourceToUpdate = sourceSelector.FourthSource.Source.EditableState;
                if (sourceToUpdate != null)
                {
                    UpdateSource(sourceToUpdate, receivedMetersData.SourceSelection[i].FourthSource);
                }
            }
        }

        // Read the up matrix
        var limit = Math.Min(receivedMetersData.InputMatrix.Count, amplifierBlock.InputMatrix.OutputsNumber);
        // Matrix output meters are copied unconverted, bounded by both the reading count and the
        // matrix output count.
        for (var i = 0; i < limit; i++)
        {
            amplifierBlock.InputMatrix.Peak[i].UpdateRemoteState(receivedMetersData.InputMatrix[i].Peak);
            amplifierBlock.InputMatrix.Rms[i].UpdateRemoteState(receivedMetersData.InputMatrix[i].Rms);
        }

        // Read Down Matrix
        var counter = 0;
        // Ways are paired with OutputProcess entries by position through counter. The loop stops
        // once the readings run out, so any extra ways keep their previous values.
        foreach (var way in amplifierBlock.Ways)
        {
            if (counter >= receivedMetersData.OutputProcess.Count)
                break;

            if (way.Speaker != null)
            {
                // Way input meters come from the input matrix entry at the speaker's global index,
                // read from the remote state set above in this call. Indices past the end of the
                // matrix lists are skipped.
                var index = way.Speaker.GlobalIndex;
                if (index < amplifierBlock.InputMatrix.Peak.Count)
                    way.Input.VPeak.UpdateRemoteState(amplifierBlock.InputMatrix.Peak[index].RemoteState);

                if (index < amplifierBlock.InputMatrix.Rms.Count)
                    way.Input.VRms.UpdateRemoteState(amplifierBlock.InputMatrix.Rms[index].RemoteState);
            }

            way.Headroom.UpdateRemoteState(receivedMetersData.OutputProcess[counter].Headroom);

            way.IsDampingUnstable.UpdateRemoteState(receivedMetersData.OutputProcess[counter].IsDampingUnstable);

            var dynEq = way.DynamicEq;
            if (dynEq != null)
            {
                // Only the filters of the first layer are updated, bounded by both counts. Each
                // filter is explicitly cast to DynamicEqParametricFilter, so a filter of another
                // type throws InvalidCastException.
                var totalFiltersToProcess = Math.Min(receivedMetersData.OutputProcess[counter].DynamicEqFiltersGainReduction.Count, dynEq.Layers[0].Filters.Count);

                for (int i = 0; i < totalFiltersToProcess; i++)
                {
                    ((DynamicEqParametricFilter)dynEq.Layers[0].Filters[i]).GainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].DynamicEqFiltersGainReduction[i]);
                }
            }

            way.IsAutosetuppable.UpdateRemoteState(receivedMetersData.OutputProcess[counter].IsAutosetuppable);

            var outputSignal = way.Output;
            if (outputSignal != null)
            {
                double peak = receivedMetersData.OutputProcess[counter].Peak;
                double rms = receivedMetersData.OutputProcess[counter].Rms;

                // Line Output Level must account for LineOut Level setting
                if (way.ImLineOut)
                {
                    // For a line-out way in AuxLineOut mode, each value is converted to dBu,
                    // offset by the configured level l, and converted back. For example, a reading
                    // at +4 dBu with l = -6 is stored as the linear equivalent of -2 dBu.
                    if (this.TryGetLineOutConfig(out var mode, out var l) && mode == LineOutMode.AuxLineOut)
                    {
                        peak = ConversionHelper.DbuVToLinear(ConversionHelper.LinearVToDbu(peak) + l);
                        rms = ConversionHelper.DbuVToLinear(ConversionHelper.LinearVToDbu(rms) + l);
                    }
                }

                outputSignal.VPeak.UpdateRemoteState(peak);
                outputSignal.VRms.UpdateRemoteState(rms);
                outputSignal.IPeak.UpdateRemoteState(receivedMetersData.OutputProcess[counter].IPeak);
                outputSignal.IRms.UpdateRemoteState(receivedMetersData.OutputProcess[counter].IRms);
            }

            // Presence is derived from the raw output RMS against a fixed 0.08 threshold: 0.05
            // reads as absent and 0.1 as present.
            way.SignalPresence.UpdateRemoteState(receivedMetersData.OutputProcess[counter].Rms > 0.08);

            way.NominalImpedance.UpdateRemoteState(receivedMetersData.OutputProcess[counter].NominalImpedance);

            way.SoaGainReductionThermalLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionThermalLimiter);
            way.SoaGainReductionVoltageHfLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionVoltageHfLimiter);
            way.SoaGainReductionCurrentPeakSdLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionCurrentPeakSdLimiter);
            way.SoaGainReductionCurrentRmsLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionCurrentRmsLimiter);
            way.SoaGainReductionCurrentClampLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionCurrentClampLimiter);
            way.SoaGainReductionPowerLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].SoaGainReductionPowerLimiter);

            way.UserGainReductionCurrentLimiterRms.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionCurrentLimiterRms);
            way.UserGainReductionPowerLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionPowerLimiter);
            way.UserGainReductionVoltageLimiterPeak.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionVoltageLimiterPeak);
            way.UserGainReductionVoltageLimiterRms.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionVoltageLimiterRms);
            way.UserGainReductionCurrentClamp.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionCurrentClamp);
            way.UserGainReductionClipLimiter.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionClipLimiter);

            // Constrained limiter reductions are written only when the way has that limiter.
            var cpl = way.ConstrainedPredictiveLimiter;
            if (cpl != null)
            {
                cpl.TotalGainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionConstrainedLimiter);
                cpl.IMaxGainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionConstrainedLimiterI);
                cpl.USpkMaxGainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionConstrainedLimiterV);
                cpl.XMaxGainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionConstrainedLimiterX);
            }

            way.TotalGainReduction.UpdateRemoteState(receivedMetersData.OutputProcess[counter].UserGainReductionTotal);
            // counter advances only at the end of the iteration, so every field of a way comes
            // from the same OutputProcess entry.
            counter++;
        }

        // Update Block Speaker meters
        updateSpeakerMeters();
    }

    /// <summary>
    /// Acknowledged only; Result is left unset and no state changes.
    /// </summary>
    private void resetLiveImpedanceOperationHandler(ResetLiveImpedanceOperation operation)
    {
        operation.Result.Handled = true;
    }

    /// <summary>
    /// The null-conditional call makes a null timer a no-op instead of an exception.
    /// </summary>
    private void safeTimerChange(Timer timer, int dueTime, int period)
    {
        timer?.Change(dueTime, period);
    }

    /// <summary>
    /// Acknowledged only; Result is left unset and no state changes.
    /// </summary>
    private void setTimeOperationHandler(SetTimeOperation operation)
    {
        operation.Result.Handled = true;
    }

    private void statusUpdateOperationHandler(StatusUpdateOperation operation)
    {
        // Whatever happen the operation is handled.
        operation.Result.Handled = true;
        operation.Result.Result = true;

        // The status is passed on with a default StatusOperation, after the operation has already
        // been marked handled and successful.
        SetStatus(operation.Status, default(StatusOperation));
    }

    #endregion
}

/*
 * Shared callbacks for the preset macro actions. They include success tests applied to a command's
 * reply, and execution checks that read earlier results and set skip to tell skipping apart from a
 * plain refusal. Target-type tests serve as support checks. All members are static and keep no
 * state.
 */
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Network;
using System;
using System.Linq;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    internal static class _Helper
    {
        public static bool HasSucceededIfNotRejected(Command command, Operation operation)
        {
            if (operation is BaseAggregatedOperation)
            {
                // An aggregated reply succeeds only if none of its parts is a rejection, and an
                // empty aggregate counts as success.
                return ((BaseAggregatedOperation)operation).Operations.FirstOrDefault(op => op is ReportReject) == null;
            }
            return !(operation is ReportReject); // for single: succeeded if not rejected (ACK or non-Ack resp are the same)
        }

        public static bool HasSucceededIfCrcHasGoneWell(Command command, Operation operation)
        {
            // Starts as true, so a reply that is not an AggregatedOperation, or that holds no CRC
            // operation, counts as success.
            bool isok = true;
            var aggregatedOp = operation as AggregatedOperation;
            if (aggregatedOp != null)
            {
                var crcops = aggregatedOp.Operations.Where(x => x is CRCPresetOperation);
                foreach (var op in crcops)
                {
                    ushort crccleint = 0;
                    ushort crcdevice = 0;
                    var crcplset = op as CRCPresetOperation;
                    if (crcplset != null)
                    {
                        crccleint = (crcplset.Command as CrcPresetCommand).CrcToBechecked;
                        crcdevice = crcplset.PresetCRC;
                        // Each CRC part is marked handled with its own match result, and the
                        // overall result is false if any one of them mismatches.
                        crcplset.Result.Handled = true;
                        crcplset.Result.Result = crccleint == crcdevice;
                    }
                    isok &= (crccleint == crcdevice);
                }
            }
            return isok;
        }

        #region CanExecute

        #region adaubased

        public static bool CanExecuteIfPresetIsAvailableAndNotLastUndefined(MacroActionArgs actionArgs, byte presetIndex, out bool skip)
        {
            // Short-circuits: if the preset is unavailable, the last-result check is not run, and
            // skip keeps the value set by the availability check.
            return CanExecuteIfPresetIsAvailable(actionArgs, presetIndex, out skip) && CanExecuteIfLastResultNotUndefined(actionArgs, out skip);
        }

        public static bool CanExecuteIfPresetIsAvailable(MacroActionArgs actionArgs, byte presetIndex, out bool skip)
        {
            var firstResult = actionArgs.Results.FirstOrDefault();
            // When the first result is UpdateAvailablePreset, the preset is available if its ID
            // list contains presetIndex; otherwise it is skipped.
            if (firstResult is UpdateAvailablePreset)
            {//adaubased & K
                var availablePreset = (UpdateAvailablePreset)firstResult;
                skip = !availablePreset.PresetIds.Contains(presetIndex);
                return !skip;
            }
            if (firstResult is BaseAggregatedOperation)
            {//dsp4 & devicemanager
                var dataFieldValues = (BaseAggregatedOperation)firstResult;
                // For an aggregated first result, part presetIndex + 1 is checked and part 0 never
                // is. Example: presetIndex 2 needs at least four parts and is skipped if part 3 is
                // a rejection.
                if (dataFieldValues.Operations.Count() > presetIndex + 1)
                {
                    skip = dataFieldValues.Operations.ElementAt(presetIndex + 1) is ReportReject;
                    return !skip;
                }
            }
            // Any other first result, or no result at all, is refused without being skipped.
            skip = false;
            return false;
        }

        #endregion

        public static bool CanExecuteIfLastResultNotUndefined(MacroActionArgs actionArgs, out bool skip)
        {
            // Skipped when the last result is MacroAction.Undefined or the Ignore marker that
            // GetPresetNameMacroAction sets on a rejected name read.
            skip = MacroAction.Undefined.Equals(actionArgs.Results.LastOrDefault()) || GetPresetNameMacroAction.Ignore.Equals(actionArgs.Results.LastOrDefault());
            return !skip;
        }

        public static bool CanExecuteAnyway(MacroActionArgs actionArgs, out bool skip)
        {
            skip = false;
            return true;
        }

        #endregion

        #region IsSupportedBy

        public static bool IsKAmplifier(object target)
        {
            return target is KAmplifier;
        }

        public static bool IsAdaubased(object target)
        {
            return target is AdauBased;
        }

        public static bool IsDsp4(object target)
        {
            return target is DSP4;
        }

        public static bool IsIPresetManageable(object target)
        {
            return target is IPresetManageable;
        }

        public static bool IsSpeakerPresetManageable(object target)
        {
            return target is ISpeakerPresetManageable;
        }

        #endregion
    }
}

/*
 * Shared callbacks for the preset macro actions: success tests that inspect the device reply to a
 * command, can-execute tests that read earlier macro results and report whether a step is skipped,
 * and type tests on the macro target.
 */
using System.Linq;
using DalroVio.Audio.Common.Adau.Operations;
using DalroVio.Audio.Common.DSP4.Operations;
using DalroVio.Audio.Common.Operations;
using DalroVio.Audio.Common.Operations.KFRONT;
using DalroVio.Audio.Models.Adau;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Audio.Models.KSeries;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Network;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    internal static class _Helper
    {
        /// <summary>
        /// Helper method for a macro to succeed if the last received response is not a <see cref="ReportReject"/>.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="operation">The received operation.</param>
        public static bool HasSucceededIfNotRejected(Command command, Operation operation)
        {
            // For an aggregated reply, one ReportReject among its operations fails the whole
            // command.
            if (operation is BaseAggregatedOperation)
            {
                return ((BaseAggregatedOperation)operation).Operations.FirstOrDefault(op => op is ReportReject) == null;
            }
            return !(operation is ReportReject);
        }

        /// <summary>
        /// Succeeds when every CRCPresetOperation in an aggregated reply reports the CRC its
        /// command asked to check, marking each one's result handled with its own match outcome. A
        /// reply that is not an AggregatedOperation, or holds no CRC operations, counts as success.
        /// </summary>
        public static bool HasSucceededIfCrcHasGoneWell(Command command, Operation operation)
        {
            bool succeded = true;

            var aggregatedResult = operation as AggregatedOperation;
            if (aggregatedResult != null)
            {
                var crcOperations = aggregatedResult.Operations.Where(x => x is CRCPresetOperation);

                foreach (var op in crcOperations)
                {
                    ushort originalCrc = 0;
                    ushort crcValue = 0;
                    var crcOp = op as CRCPresetOperation;
                    if (crcOp != null)
                    {
                        var crcCommand = crcOp.Command as DalroVio.Audio.Common.Adau.Commands.CrcPresetCommand;
                        originalCrc = crcCommand.CrcToBechecked;
                        crcValue = crcOp.PresetCRC;
                        crcOp.Result.Handled = true;
                        crcOp.Result.Result = originalCrc == crcValue ? true : false;
                    }
                    succeded &= (originalCrc == crcValue);
                }
            }
            return succeded;
        }

        public static bool CanExecuteIfPresetIsAvailableAndNotLastUndefined(MacroActionArgs actionArgs, byte presetIndex, out bool skip)
        {
            // The right side runs only when the preset is available, so for a missing preset skip
            // keeps the value set by CanExecuteIfPresetIsAvailable.
            return CanExecuteIfPresetIsAvailable(actionArgs, presetIndex, out skip) && CanExecuteIfLastResultNotUndefined(actionArgs, out skip);
        }

        /// <summary>
        /// Looks only at the macro's first result. For an aggregated operation the reply for preset
        /// n sits at position n + 1, so presetIndex 0 needs at least two operations and is skipped
        /// if element 1 is a ReportReject.
        /// </summary>
        public static bool CanExecuteIfPresetIsAvailable(MacroActionArgs actionArgs, byte presetIndex, out bool skip)
        {
            var firstResult = actionArgs.Results.FirstOrDefault();
            if (firstResult is UpdateAvailablePreset)
            {
                var aggregateResult = (UpdateAvailablePreset)firstResult;
                skip = !aggregateResult.PresetIds.Contains(presetIndex);
                return !skip;
            }
            else if (firstResult is BaseAggregatedOperation)
            {
                var aggregateResult = (BaseAggregatedOperation)firstResult;
                if(aggregateResult.Operations.Count() > presetIndex + 1)
                {
                    skip = aggregateResult.Operations.ElementAt(presetIndex + 1) is ReportReject;
                    return !skip;
                }
            }
            // Any other first result, or too few aggregated operations, blocks the action without
            // marking it skipped.
            skip = false;
            return false;
        }

        public static bool CanExecuteIfLastResultNotUndefined(MacroActionArgs actionArgs, out bool skip)
        {
            var lastResult = actionArgs.Results.LastOrDefault();
            // Ignore is what GetPresetNameMacroAction passes on when its name request is rejected,
            // so the step after a rejected name lookup is skipped.
            skip = MacroAction.Undefined.Equals(lastResult) || GetPresetNameMacroAction.Ignore.Equals(lastResult);
            return !skip;
        }

        public static bool CanExecuteAnyway(MacroActionArgs actionArgs, out bool skip)
        {
            skip = false;
            return true;
        }

        /// <summary>
        /// Simple type tests on a macro target.
        /// </summary>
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
            return target is DalroVio.Audio.Common.Interfaces.ISpeakerPresetManageable;
        }
    }
}

/*
 * Macro step that applies an aux preset built from a given status entity. The function asks a
 * target that implements ISupportAuxPresetCommand for the matching command and invokes it. The
 * acknowledged base is given a GetMeters command and a five-second span.
 */
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Macroing;
using System;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class SetAuxMacroAction : AcknowledgedFunctionMacroAction
    {
        private const int DELAY_SECONDS = 5;

        private static bool SetAuxStatus(MacroActionArgs actionArgs, AudioSystemStatusEntity entry)
        {
            bool success = false;
            try
            {
                var target = actionArgs.Target as IEntity;
                // A null target or null entry returns false. An IEntity that does not implement
                // ISupportAuxPresetCommand sends nothing and still returns true.
                if (target != null && entry != null)
                {
                    var entryOverride = entry;

                    var presetHandler = target as ISupportAuxPresetCommand;
                    if (presetHandler != null)
                    {
                        var command = presetHandler.GetAuxPresetCommand(entryOverride);
                        presetHandler.InvokePresetAuxCommand(command);
                    }

                    success = true;
                }
            }
            catch (Exception)
            {
                // An exception while building or invoking the command counts as failure.
                success = false;
            }
            return success;
        }

        public SetAuxMacroAction(string name, AudioSystemStatusEntity status, MacroActionIsSupportedByCallback isSupportedBy)
            : base(new SetAuxMacroFunction(name, status), new GetMeters(), TimeSpan.FromSeconds(DELAY_SECONDS), true, isSupportedBy) { }

        private class SetAuxMacroFunction : MacroFunction
        {
            /// <summary>
            /// The lambda captures status, and the function never sets result.
            /// </summary>
            public SetAuxMacroFunction(string name, AudioSystemStatusEntity status) : base(name, "", (MacroActionArgs args, ref object result) => SetAuxMacroAction.SetAuxStatus(args, status)) { }
        }
    }
}

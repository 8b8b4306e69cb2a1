/*
 * Macro step that applies an aux preset from an AudioSystemStatusEntity to the target, letting a
 * device that implements ISupportAuxPresetCommand build and send the command. The acknowledged
 * base action is given a GetMeters command and a span of DELAY_SECONDS, five seconds.
 */
using System;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Windows;
using DalroVio.Audio.Entities.Status;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Windows.Status;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public partial class SetAuxMacroAction : AcknowledgedFunctionMacroAction
    {
        private const int DELAY_SECONDS = 5;
        public SetAuxMacroAction(string name, AudioSystemStatusEntity status, MacroActionIsSupportedByCallback isSupportedBy)
            : base(new SetAuxMacroFunction(name, status), new GetMeters(), TimeSpan.FromSeconds(DELAY_SECONDS), true, isSupportedBy, null)
        {
        }

        /// <summary>
        /// Returns true whenever the target is an IEntity and the entry is not null, even if the
        /// target lacks ISupportAuxPresetCommand and nothing is sent; only an exception while
        /// building or sending gives false.
        /// </summary>
        private static bool SetAuxStatus(MacroActionArgs actionArgs, AudioSystemStatusEntity entry)
        {
            bool succeded = false;
            try
            {
                var device = actionArgs.Target as IEntity;
                if (device != null && entry != null)
                {
                    var status = entry;
                    var setter = device as ISupportAuxPresetCommand;
                    if (setter != null)
                    {
                        var command = setter.GetAuxPresetCommand(status);
                        setter.InvokePresetAuxCommand(command);
                    }
                    succeded = true;
                }
            }
            catch (Exception)
            {
                succeded = false;
            }
            return succeded;
        }
        
        private partial class SetAuxMacroFunction: MacroFunction
        {
        }
    }
}

/*
 * Macro step that invokes a caller-supplied command for the base values of grouped measures, using
 * caller-supplied support and execution checks. It succeeds unless the reply, or any part of an
 * aggregated reply, is a rejection.
 */
using System;
using DalroVio.Audio.Common.Commands;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class GetBaseValuesMacroAction : InvokeCommandMacroAction
    {
        public override string Name
        {
            get { return "Get base values"; }
        }

        public override string Description
        {
            get { return "Get base values for grouped measures"; }
        }

        public GetBaseValuesMacroAction(Command command, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute)
            : base(command, null, true, true, isSupportedBy, canExecute, _Helper.HasSucceededIfNotRejected)
        {
        }
    }
}

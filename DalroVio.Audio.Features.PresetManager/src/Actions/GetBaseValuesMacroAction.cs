/*
 * Macro step that sends a caller-supplied command to fetch base values for grouped measures, using
 * caller-supplied support and can-execute tests, and succeeds unless the reply holds a
 * ReportReject.
 */
using System;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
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

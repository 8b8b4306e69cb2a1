/*
 * Macro step that reads one preset's name with a caller-supplied command. Its token replaces a
 * rejected reply with the shared Ignore marker. Later steps guarded by
 * _Helper.CanExecuteIfLastResultNotUndefined are then skipped, because that marker is the last
 * result.
 */
using System;
using DalroVio.Entities;
using DalroVio.Macroing;
using DalroVio.Audio.Common.Operations;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class GetPresetNameMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        /// <summary>
        /// A plain object used only as a marker and compared by reference, so no device result can
        /// equal it.
        /// </summary>
        public static readonly object Ignore = new object();

        /// <summary>
        /// No success callback: the token turns a rejected reply into Ignore. The slot is shown 1-based.
        /// </summary>
        public GetPresetNameMacroAction(Command command, MemoryTypeEnum storage, byte presetId, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute)
            : base(command, null, false, false, isSupportedBy, canExecute, null)
        {
            // presetId + 1 is computed as an int, so slot 0 is shown as 1.
            m_Description = "Get preset name from " + storage + " @ slot " + (presetId + 1);
        }

        public override string Name
        {
            get { return "Get preset name"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new GetPresetNameMacroActionToken(this, macro);
        }

        private class GetPresetNameMacroActionToken : InvokeCommandMacroActionToken
        {
            public GetPresetNameMacroActionToken(InvokeCommandMacroAction action, Macro macro) : base(action, macro) { }

            protected override void SignalSuccess(object result)
            {
                if (result is ReportReject) result = Ignore;
                base.SignalSuccess(result);
            }
        }
    }
}

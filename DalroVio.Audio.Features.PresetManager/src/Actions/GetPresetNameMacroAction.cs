using System;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public class GetPresetNameMacroAction : InvokeCommandMacroAction
    {
        /// <summary>
        /// Sentinel result that marks a rejected name request, so that later steps can be skipped.
        /// </summary>
        public static readonly object Ignore = new object();
        private readonly string m_Description;

        public override string Name
        {
            get { return "Get preset name"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }
                
        /// <summary>
        /// There is no success callback, so the token decides the outcome. The description shows a
        /// one-based slot, for example presetId 0 becomes slot 1.
        /// </summary>
        public GetPresetNameMacroAction(Command command, MemoryTypeEnum storage, byte presetId, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute)
            : base(command, null, false, false, isSupportedBy, canExecute, null)
        {
            m_Description = "Get preset name from " + storage + " @ slot " + (presetId + 1);
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new GetPresetNameMacroActionToken(this, macro);
        }

        /// <summary>
        /// This class represents an <see cref="InvokeCommandMacroActionToken"/> specifically for <see cref="GetPresetNameMacroAction"/>.
        /// </summary>
        private class GetPresetNameMacroActionToken : InvokeCommandMacroActionToken
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="GetPresetNameMacroActionToken"/> class.
            /// </summary>
            /// <param name="action">The <see cref="InvokeCommandMacroAction"/> representing the type of action that this <see cref="MacroActionToken"/> belongs to.</param>
            /// <param name="macro">The <see cref="Macro"/> representing the type of Macro that this <see cref="MacroActionToken"/> belongs to.</param>
            public GetPresetNameMacroActionToken(InvokeCommandMacroAction action, Macro macro)
                : base(action, macro)
            {
            }

            protected override void SignalSuccess(object result)
            {
                // A rejected request still succeeds but records Ignore, so the macro continues and
                // later dependent actions skip this slot.
                if (result is ReportReject)
                {
                    result = Ignore;
                }
                base.SignalSuccess(result);
            }
        }
    }
}

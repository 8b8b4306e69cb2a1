/*
 * Command-invoking macro step whose name, description, support and execution checks, success test,
 * communication flags and retry count all come from the caller. One class therefore covers
 * commands that need no special handling.
 */
using System;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class GenericMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;
        private readonly string m_Name;

        /// <summary>
        /// Name and description are shown as given for the command this action invokes.
        /// </summary>
        public GenericMacroAction(Command command, string name, string description, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute, InvokeCommandMacroActionHasSuccededCallback hasSucceded, bool requiresCommunicationPause, bool ignoreDesynchronization, int maxRetries = -1)
            : base(command, null, requiresCommunicationPause, ignoreDesynchronization, isSupportedBy, canExecute, hasSucceded, maxRetries)
        {
            m_Name = name;
            m_Description = description;
        }

        public override string Name
        {
            get { return m_Name; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            // Uses the plain command token, with no delay and no rewriting of results.
            return new InvokeCommandMacroActionToken(this, macro);
        }
    }
}

using System;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    /// <summary>
    /// Class that encapsulate a generic <see cref="InvokeCommandMacroAction"/>
    /// </summary>
    public class GenericMacroAction : InvokeCommandMacroAction
    {
        private readonly string m_Description;
        private readonly string m_Name;

        /// <summary>
        /// Gets the friendly name of this <see cref="GenericMacroAction"/>.
        /// </summary>
        public override string Name
        {
            get { return m_Name; }
        }

        /// <summary>
        /// Gets the description of this <see cref=" GenericMacroAction"/>.
        /// </summary>
        public override string Description
        {
            get { return m_Description; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericMacroAction"/> class.
        /// </summary>
        /// <param name="command">The <see cref="Command"/> to execute.</param>
        /// <param name="name">The name of the action.</param>
        /// <param name="description">The description of the action.</param>
        /// <param name="isSupportedBy">The <see cref="MacroActionIsSupportedByCallback"/>. Optional.</param>
        /// <param name="canExecute">The <see cref="MacroActionCanExecuteCallback"/>. Optional.</param>
        /// <param name="hasSucceded">The <see cref="InvokeCommandMacroActionHasSuccededCallback"/>. Optional.</param>
        public GenericMacroAction(Command command, string name, string description, MacroActionIsSupportedByCallback isSupportedBy, MacroActionCanExecuteCallback canExecute, InvokeCommandMacroActionHasSuccededCallback hasSucceded, bool requiresCommunicationPause, bool ignoreDesynchronization, int maxRetries = -1)
            : base(command, null, requiresCommunicationPause, ignoreDesynchronization, isSupportedBy, canExecute, hasSucceded, maxRetries)
        {
            // Name and description are stored as given and returned unchanged by the Name and
            // Description overrides; neither is checked for null.
            m_Name = name;
            m_Description = description;
        }

        /// <summary>
        /// Create a <see cref="MacroActionToken"/> representing this <see cref="GenericMacroAction"/>.
        /// </summary>
        /// <param name="macro">The <see cref="Macro"/> representing the type of Macro that this <see cref="MacroActionToken"/> belongs to.</param>
        /// <returns>A <see cref="MacroActionToken"/> representing this <see cref="GenericMacroAction"/>.</returns>
        public override MacroActionToken CreateToken(Macro macro)
        {
            // The plain token is enough because this action adds no event handling of its own,
            // unlike the preset-list actions.
            return new InvokeCommandMacroActionToken(this, macro);
        }
    }
}

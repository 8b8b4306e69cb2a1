using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Encapsulates a <see cref="MacroAction"/> that creates and invokes a <see cref="DalroVio.Entities.Command"/>.
	/// </summary>
	public abstract class CommandMacroAction : MacroAction
	{
		private readonly CreateCommandCallback m_CreateCommand;

		private int? m_CommandLastHashCode;

		/// <summary>
		/// Creates a new instance of the <see cref="CommandMacroAction"/> class.
		/// </summary>
		/// <param name="createCommand">Callback to create the <see cref="Command"/> that is associated with this instance.<para/>
		/// If omitted, <see cref="CreateCommand(MacroActionArgs)"/> will always return null.
		/// Returning null from the callback, or ommitting it, will signal success after <see cref="MacroActionToken.Execute(MacroActionArgs)"/> is called, as there is no result.<para/>
		/// Providing the callback allows commands to be checked for equality, which disables commands that are already pending in communication link queue depending on <see cref="RemoteableEntity.CommunicationLinkSendOnlyUniqueCommands"/>.
		/// </param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <param name="maxRetries">Maximum number of retries that should be performed for each instance of a token based on this <see cref="MacroAction"/>.
		/// Can be overridden with the <see cref="Macro.MaximumRetries"/> property.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="createCommand"/> is null, provided that this instance is not a subclass.</exception>
		protected CommandMacroAction(CreateCommandCallback createCommand, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null, int maxRetries = -1)
			: base(isSupportedBy, canExecute, maxRetries)
		{
			// The null check applies only to the exact base type, so subclasses may omit the
			// callback and return null from CreateCommand.
			if(createCommand == null && GetType() == typeof(CommandMacroAction))
				throw new ArgumentNullException(nameof(createCommand));

			m_CreateCommand = createCommand;
		}

		internal virtual Command CreateCommand(MacroActionArgs actionArgs)
		{
			if(m_CreateCommand != null)
			{
				Command command = m_CreateCommand(actionArgs);
				if(command == null)
					return null;

				// Only the hash of the last command is kept, so two different commands with equal
				// hash codes are treated as the same.
				int hashCode = command.GetHashCode();

				// The first command and any command whose hash differs from the previous one are
				// marked as not cached; an immediate repeat is marked as cached.
				if(!m_CommandLastHashCode.HasValue || hashCode != m_CommandLastHashCode.Value)
				{
					m_CommandLastHashCode = hashCode;
					command.IsCached = false;
				}
				else
				{
					command.IsCached = true;
				}

				return command;
			}
			else
			{
				return null;
			}
		}
	}
}

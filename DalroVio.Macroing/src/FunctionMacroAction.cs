using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Acts as a <see cref="MacroAction"/> to executes a <see cref="MacroFunction"/>.
	/// </summary>
	public class FunctionMacroAction : CommandMacroAction
	{
		private readonly MacroFunction m_Function;

		/// <summary>
		/// Gets the function to execute.
		/// </summary>
		public MacroFunction Function
		{
			get
			{
				return m_Function;
			}
		}
		
		/// <inheritdoc/>
		public override string Name
		{
			get
			{
				// Name and Description come straight from the function, which the constructor
				// guarantees is not null.
				return m_Function.Name;
			}
		}

		/// <inheritdoc/>
		public override string Description
		{
			get
			{
				return m_Function.Description;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="FunctionMacroAction"/> class.
		/// </summary>
		/// <param name="function">The function to execute.</param>
		/// <param name="createCommand">Callback to create the <see cref="Command"/> that is associated with this instance.
		/// Returning null from the callback, or ommitting it, will signal success after <see cref="MacroActionToken.Execute(MacroActionArgs)"/> is called, as there is no result.<para/>
		/// Providing the callback allows commands to be checked for equality, which disables commands that are already pending in communication link queue depending on <see cref="RemoteableEntity.CommunicationLinkSendOnlyUniqueCommands"/>.
		/// </param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <param name="maxRetries">Maximum number of retries that should be performed for each instance of a token based on this <see cref="MacroAction"/>.
		/// Can be overridden with the <see cref="Macro.MaximumRetries"/> property.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="function"/> is null.</exception>
		public FunctionMacroAction(MacroFunction function, CreateCommandCallback createCommand = null, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null, int maxRetries = -1)
			: base(createCommand, isSupportedBy, canExecute, maxRetries)
		{
			// The base call runs before this check, so the command callback is already stored when
			// a null function throws.
			if(function == null)
				throw new ArgumentNullException(nameof(function));

			m_Function = function;
		}

		/// <inheritdoc/>
		public override MacroActionToken CreateToken(Macro macro)
		{
			return new FunctionMacroActionToken(this, macro);
		}

		/// <inheritdoc/>
		protected override bool OnIsSupportedBy(object target)
		{
			// Any IEntity is accepted, whether or not it has a communication link.
			return target is IEntity;
		}
	}
}

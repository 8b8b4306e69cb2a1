using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Acts as a <see cref="MacroAction"/> to execute a <see cref="MacroFunction"/>, which acknowledges the execution of a <see cref="DalroVio.Entities.Command"/>
	/// after completing the function.
	/// </summary>
	public class AcknowledgedFunctionMacroAction : FunctionMacroAction
	{
		private readonly TimeSpan? m_Delay;
		private readonly bool m_FailIfNoLink;

		/// <summary>
		/// Gets a Boolean indicating whether or not the acknowledge operation should fail if the <see cref="RemoteableEntity"/> has no Communication Link.
		/// </summary>
		public bool FailIfNoLink
		{
			get
			{
				return m_FailIfNoLink;
			}
		}

		/// <summary>
		/// Gets the delay that is awaited before acknowledging the function.
		/// </summary>
		public TimeSpan? Delay
		{
			get
			{
				return m_Delay;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="AcknowledgedFunctionMacroAction"/> class.
		/// </summary>
		/// <param name="function">The function to execute.</param>
		/// <param name="acknowledgeCommand">The command to acknowledge after executing this action.</param>
		/// <param name="delay">An optional delay to await before checking if a command should be acknowledged.</param>
		/// <param name="failIfNoLink">If <paramref name="failIfNoLink"/> returns false and the <see cref="RemoteableEntity"/> has no Communication Link, the acknowledge operation is ignored.</param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="acknowledgeCommand"/> is null.</exception>
		public AcknowledgedFunctionMacroAction(MacroFunction function, Command acknowledgeCommand, TimeSpan? delay = null, bool failIfNoLink = true, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null)
			: this(function, args => acknowledgeCommand, delay, failIfNoLink, isSupportedBy, canExecute)
		{
			// The check runs only after the chained constructor has stored a callback that
			// captures the null command, so the instance is still never returned when the command
			// is null.
			if(acknowledgeCommand == null)
				throw new ArgumentNullException(nameof(acknowledgeCommand));
		}

		/// <summary>
		/// Creates a new instance of the <see cref="AcknowledgedFunctionMacroAction"/> class.
		/// </summary>
		/// <param name="function">The function to execute.</param>
		/// <param name="createAcknowledgeCommand">The createCommand to acknowledge after executing this action.</param>
		/// <param name="delay">An optional delay to await before checking if a command should be acknowledged.</param>
		/// <param name="failIfNoLink">If <paramref name="failIfNoLink"/> returns false and the <see cref="RemoteableEntity"/> has no Communication Link, the acknowledge operation is ignored.</param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <exception cref="ArgumentNullException">If <paramref name="createAcknowledgeCommand"/> is null.</exception>
		public AcknowledgedFunctionMacroAction(MacroFunction function, CreateCommandCallback createAcknowledgeCommand, TimeSpan? delay = null, bool failIfNoLink = true, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null)
			: base(function, createAcknowledgeCommand, isSupportedBy, canExecute, -1)
		{
			// A null delay makes the token invoke the command without a delay argument.
			m_Delay = delay;
			m_FailIfNoLink = failIfNoLink;
		}

		/// <inheritdoc/>
		public override MacroActionToken CreateToken(Macro macro)
		{
			return new AcknowledgedFunctionMacroActionToken(this, macro);
		}

		/// <inheritdoc/>
		protected sealed override bool OnIsSupportedBy(object target)
		{
			// The base check requires an IEntity, and this adds a RemoteableEntity requirement
			// before the virtual overload is asked, so overriding the overload can only narrow
			// support.
			return base.OnIsSupportedBy(target) && target is RemoteableEntity entity && OnIsSupportedBy(entity);
		}
		
		/// <summary>
		/// Callback being called when determining if the given <paramref name="target"/> is valid for this <see cref="MacroAction"/>.
		/// </summary>
		/// <param name="target">The target <see cref="RemoteableEntity"/> to verify if it can execute this Action.</param>
		/// <returns>true if the specified <paramref name="target"/> can execute this <see cref="MacroAction"/>; otherwise, false.</returns>
		protected virtual bool OnIsSupportedBy(RemoteableEntity target)
		{
			// Accepts every RemoteableEntity unless a subclass narrows it.
			return true;
		}
	}
}

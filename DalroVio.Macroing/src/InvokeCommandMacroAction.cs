using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Encapsulates a <see cref="MacroAction"/> that invokes a <see cref="DalroVio.Entities.Command"/>.<para/>
	/// This command can only be invoked if a <see cref="Protocol.CommunicationLink"/> can be established at the time this <see cref="MacroAction"/> is executed.<para/>
	/// A temporary link will only be created if <see cref="RequiresCommunicationPause"/> is true.
	/// </summary>
	public class InvokeCommandMacroAction : CommandMacroAction
	{
		/// <summary>
		/// Substituted with an empty string when null, so Name and Description never include a null
		/// value.
		/// </summary>
		private readonly string m_CommandName;
		private readonly TimeSpan? m_Delay;
		private readonly InvokeCommandMacroActionHasSuccededCallback m_HasSucceded;
		/// <summary>
		/// Passed to ResumeCommunicationLink when the token resumes a link that it paused.
		/// </summary>
		private readonly bool m_IgnoreDesynchronizationOnResume;
		/// <summary>
		/// Defaults to true, so unless a caller opts out the link is paused around the command and
		/// success waits for the link to initialize again.
		/// </summary>
		private readonly bool m_RequiresCommunicationPause;
		
		/// <inheritdoc/>
		public override string Name
		{
			get
			{
				return "Invoke '" + m_CommandName + "'";
			}
		}

		/// <inheritdoc/>
		public override string Description
		{
			get
			{
				return "Invokes the command '" + m_CommandName + "' on the specified device";
			}
		}

		/// <summary>
		/// Gets a Boolean indicating if the this action pauses the Communication Link while executing.
		/// </summary>
		public bool RequiresCommunicationPause
		{
			get
			{
				return m_RequiresCommunicationPause;
			}
		}
		
		/// <summary>
		/// Gets a Boolean indicating if the Communication Link will ignore any desynchronization in the hardware state when resuming if the link paused in this action was paused.
		/// </summary>
		public bool IgnoreDesynchronizationOnResume
		{
			get
			{
				return m_IgnoreDesynchronizationOnResume;
			}
		}

		/// <summary>
		/// Gets the optional delay for the invoked command.
		/// </summary>
		public TimeSpan? Delay
		{
			get
			{
				return m_Delay;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="InvokeCommandMacroAction"/> class.
		/// </summary>
		/// <param name="command">The command to invoke.</param>
		/// <param name="delay">An optional delay for the invoked command.<para/>
		/// Will result in log records with <see cref="LogRecordType.Acknowledge"/> type for each retries (which is usually some velocity times <paramref name="delay"/> time after executing this <see cref="MacroAction"/>, depending on the current send queue), and a <see cref="LogRecordType.Command"/> type when <paramref name="delay"/> time has passed (with a <see cref="LogRecord.Delay"/> property not being null or zero).<para/>
		/// This invokation will result in a <see cref="CommandDelayStartEventArgs"/>, and once <paramref name="delay"/> time passes a <see cref="CommandDelayEndEventArgs"/>.</param>
		/// <param name="requiresCommunicationPause">If true, this <see cref="MacroAction"/> will pause the active Communication Link before executing <paramref name="command"/> and cancel the pause once that <paramref name="command"/> is acknowledged or failed.</param>
		/// <param name="ignoreDesynchronization">If <paramref name="requiresCommunicationPause"/> is true and the Communication Link was temporary paused, it will resume by resetting the hardware state.</param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <param name="hasSucceeded">Callback to verify if a <see cref="DalroVio.Entities.Command"/>, which was invoked by this <see cref="MacroAction"/>, has succeded later.
		/// A command will only be checked at least once when executed.</param>
		/// <param name="maxRetries">Maximum number of retries that should be performed for each instance of a token based on this <see cref="MacroAction"/>.
		/// Can be overridden with the <see cref="Macro.MaximumRetries"/> property.</param>
		public InvokeCommandMacroAction(Command command, TimeSpan? delay = null, bool requiresCommunicationPause = true, bool ignoreDesynchronization = true, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null, InvokeCommandMacroActionHasSuccededCallback hasSucceeded = null, int maxRetries = -1)
			: this(command.GetType().Name, e => command, delay, requiresCommunicationPause, ignoreDesynchronization, isSupportedBy, canExecute, hasSucceeded, maxRetries)
		{
			// This check runs after the chained call, which already used command.GetType(), so a
			// null command throws NullReferenceException there before this line is reached.
			if(command == null)
				throw new ArgumentNullException(nameof(command));
		}

		/// <summary>
		/// Creates a new instance of the <see cref="InvokeCommandMacroAction"/> class.
		/// </summary>
		/// <param name="commandName">Name of the <see cref="DalroVio.Entities.Command"/> that is associated with this instance.</param>
		/// <param name="createCommand">Callback to create the <see cref="Command"/> to invoke.<para/>
		/// Providing the callback allows commands to be checked for equality, which disables commands that are already pending in communication link queue depending on <see cref="RemoteableEntity.CommunicationLinkSendOnlyUniqueCommands"/>.
		/// </param>
		/// <param name="delay">An optional delay for the invoked command.<para/>
		/// Will result in log records with <see cref="LogRecordType.Acknowledge"/> type for each retries (which is usually some velocity times <paramref name="delay"/> time after executing this <see cref="MacroAction"/>, depending on the current send queue), and a <see cref="LogRecordType.Command"/> type when <paramref name="delay"/> time has passed (with a <see cref="LogRecord.Delay"/> property not being null or zero).<para/>
		/// This invokation will result in a <see cref="CommandDelayStartEventArgs"/>, and once <paramref name="delay"/> time passes a <see cref="CommandDelayEndEventArgs"/>.</param>
		/// <param name="requiresCommunicationPause">If true, this <see cref="MacroAction"/> will pause the active Communication Link before executing <paramref name="createCommand"/> and cancel the pause once that <paramref name="createCommand"/> is acknowledged or failed.</param>
		/// <param name="ignoreDesynchronization">If <paramref name="requiresCommunicationPause"/> is true and the Communication Link was temporary paused, it will resume by resetting the hardware state.</param>
		/// <param name="isSupportedBy">Callback to verify if the Action supports the given target.</param>
		/// <param name="canExecute">Callback to verify if the Action can be executed, provided it supports the given target.</param>
		/// <param name="hasSucceeded">Callback to verify if a <see cref="DalroVio.Entities.Command"/>, which was invoked by this <see cref="MacroAction"/>, has succeded later.
		/// A command will only be checked at least once when executed.</param>
		/// <param name="maxRetries">Maximum number of retries that should be performed for each instance of a token based on this <see cref="MacroAction"/>.
		/// Can be overridden with the <see cref="Macro.MaximumRetries"/> property.</param>
		public InvokeCommandMacroAction(string commandName, CreateCommandCallback createCommand, TimeSpan? delay = null, bool requiresCommunicationPause = true, bool ignoreDesynchronization = true, MacroActionIsSupportedByCallback isSupportedBy = null, MacroActionCanExecuteCallback canExecute = null, InvokeCommandMacroActionHasSuccededCallback hasSucceeded = null, int maxRetries = -1)
			: base(createCommand, isSupportedBy, canExecute, maxRetries)
		{
			// An empty name keeps Name and Description well formed when no name is given.
			if(commandName == null)
				commandName = string.Empty;

			m_CommandName = commandName;
			m_Delay = delay;
			m_RequiresCommunicationPause = requiresCommunicationPause;
			m_IgnoreDesynchronizationOnResume = ignoreDesynchronization;
			m_HasSucceded = hasSucceeded;
		}

		/// <inheritdoc/>
		public override MacroActionToken CreateToken(Macro macro)
		{
			return new InvokeCommandMacroActionToken(this, macro);
		}

		internal bool _HasSucceeded(Command command, Operation operation)
		{
			// The virtual check runs first and the callback only when that passes; both must
			// return true, and a missing callback counts as true.
			return OnHasSucceded(command, operation) && (m_HasSucceded == null || m_HasSucceded(command, operation));
		}

		/// <summary>
		/// Callback being called by <see cref="_HasSucceeded(Command, Operation)"/> and used to determine if a given <see cref="DalroVio.Entities.Command"/> with a given <see cref="Operation"/> does succeed.<para/>
		/// This callback should return true if the given <paramref name="command"/> and <paramref name="operation"/> by this <see cref="MacroAction"/> has succeeded, and false otherwise.
		/// </summary>
		/// <param name="command">The <see cref="DalroVio.Entities.Command"/> to verify if has succeded.</param>
		/// <param name="operation">The <see cref="Operation"/> to verify if has succeded. Can never be null.</param>
		/// <returns>true if the specified <paramref name="operation"/> for the given <paramref name="command"/> has succeded, false otherwise.</returns>
		protected virtual bool OnHasSucceded(Command command, Operation operation)
		{
			// Every operation counts as success unless a subclass or the callback says otherwise.
			return true;
		}
		
		/// <inheritdoc/>
		protected override bool OnCanExecute(MacroActionArgs actionArgs, out bool skip)
		{
			// This action never asks to be skipped; it either can run or cannot.
			skip = false;

			// A paused link still allows execution, because the token may have paused it itself or
			// may resume it afterwards.
			return
			(
				actionArgs.Target is RemoteableEntity tempRemoteableEntity &&
				(
					tempRemoteableEntity.IsLinkActive ||
					tempRemoteableEntity.IsCommunicationLinkPaused
				)
			);
		}

		/// <inheritdoc/>
		protected override bool OnIsSupportedBy(object target)
		{
			// Unlike FunctionMacroAction, only RemoteableEntity targets are accepted, since the
			// command needs a link.
			return target is RemoteableEntity entity && OnIsSupportedBy(entity);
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

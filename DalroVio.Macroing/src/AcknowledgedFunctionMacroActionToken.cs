using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Describes the execution logic for the <see cref="AcknowledgedFunctionMacroAction"/>.
	/// </summary>
	public class AcknowledgedFunctionMacroActionToken : FunctionMacroActionToken
	{
		/// <summary>
		/// Replaced when the link reports the tracked command as discarded, so later events are
		/// matched against the replacement command.
		/// </summary>
		private Command m_AcknowledgeCommand;

		/// <summary>
		/// Gets the <see cref="MacroAction"/> associated with this <see cref="MacroActionToken"/>.
		/// </summary>
		public new AcknowledgedFunctionMacroAction Action
		{
			get
			{
				return (AcknowledgedFunctionMacroAction)base.Action;
			}
		}

		/// <summary>
		/// Gets the <see cref="RemoteableEntity"/> associated with this <see cref="MacroActionToken"/>.<para/>
		/// Only valid while the <see cref="MacroActionToken"/> is in progress.
		/// </summary>
		protected RemoteableEntity RemoteableTarget
		{
			get
			{
				// The cast relies on OnIsSupportedBy having accepted only RemoteableEntity
				// targets.
				return (RemoteableEntity)Macro.Target;
			}
		}

		/// <summary>
		/// Gets the command to acknowledge after this action is executed.<para/>
		/// Only valid while the <see cref="MacroActionToken"/> is in progress.
		/// </summary>
		protected Command AcknowledgeCommand
		{
			get
			{
				return m_AcknowledgeCommand;
			}
		}
		
		/// <summary>
		/// Keeps the function result until the acknowledgement arrives, because success is signaled
		/// later from an event handler.
		/// </summary>
		private object m_TempResult = MacroAction.Undefined;

		/// <summary>
		/// Creates a new instance of the <see cref="AcknowledgedFunctionMacroActionToken"/> class.
		/// </summary>
		/// <param name="action">The <see cref="AcknowledgedFunctionMacroAction"/> that created this <see cref="MacroActionToken"/>.</param>
		/// <param name="macro">The <see cref="Macro"/> that owns this <see cref="MacroActionToken"/>.</param>
		public AcknowledgedFunctionMacroActionToken(AcknowledgedFunctionMacroAction action, Macro macro)
			: base(action, macro)
		{

		}

		/// <inheritdoc/>
		protected override void OnExecute(MacroActionArgs actionArgs)
		{
			// The command is created only after the function succeeds, so a failed function never
			// reaches the link.
			if(Action.Function.Invoke(actionArgs, out m_TempResult))
			{
				Command tempCommand = Action.CreateCommand(actionArgs);
				m_AcknowledgeCommand = tempCommand;

				// No command means there is nothing to acknowledge, so the function result is
				// reported at once.
				if(tempCommand == null)
				{
					SignalSuccess(m_TempResult);
				}
				else
				{
					if(RemoteableTarget.IsLinkActive)
					{
						// Handlers are attached before the command is invoked, so an
						// acknowledgement raised during the invoke call is not missed.
						AttachEvents();

						if(Action.Delay.HasValue)
							RemoteableTarget.InvokeCommand(tempCommand, Action.Delay.Value, true);
						else
							RemoteableTarget.InvokeCommand(tempCommand);
					}
					else
					{
						// Without an active link the command is never sent, and FailIfNoLink
						// decides whether that counts as failure.
						if(Action.FailIfNoLink)
							SignalFailure();
						else
							SignalSuccess(m_TempResult);
					}
				}
			}
			else
			{
				SignalFailure();
			}
		}

		/// <inheritdoc/>
		protected override void OnAborted()
		{
			base.OnAborted();

			// Clearing the command makes late events from the link stop matching this token.
			m_AcknowledgeCommand = null;

			Clean();
		}

		/// <inheritdoc/>
		protected override void OnPaused()
		{
			base.OnPaused();

			m_AcknowledgeCommand = null;

			Clean();
		}

		/// <inheritdoc/>
		protected override void OnReset()
		{
			// Reset restores the sentinel so a result from an earlier run is not reported again.
			m_TempResult = MacroAction.Undefined;
			m_AcknowledgeCommand = null;

			base.OnReset();

			Clean();
		}

		private void Clean()
		{
			DetachEvents();
		}

		private void AttachEvents()
		{
			// Detaching first keeps repeated execution from subscribing the same handler twice.
			DetachEvents();

			RemoteableTarget.CommandFailed += OnCommandFailed;
			RemoteableTarget.CommandDiscarded += OnCommandDiscarded;

			RemoteableTarget.OperationExecuted += OnOperationExecuted;
			RemoteableTarget.OperationIgnored += OnOperationIgnored;
			RemoteableTarget.OperationRejected += OnOperationRejected;
			RemoteableTarget.OperationUnhandled += OnOperationUnhandled;
		}

		private void DetachEvents()
		{
			RemoteableTarget.CommandFailed -= OnCommandFailed;
			RemoteableTarget.CommandDiscarded -= OnCommandDiscarded;

			RemoteableTarget.OperationExecuted -= OnOperationExecuted;
			RemoteableTarget.OperationIgnored -= OnOperationIgnored;
			RemoteableTarget.OperationRejected -= OnOperationRejected;
			RemoteableTarget.OperationUnhandled -= OnOperationUnhandled;
		}

		private void OnOperationExecuted(object sender, OperationExecutedEventArgs args)
		{
			if(Equals(m_AcknowledgeCommand, args.Operation.Command))
				SignalSuccess(m_TempResult);
		}

		private void OnOperationIgnored(object sender, OperationIgnoredEventArgs args)
		{
			if(Equals(m_AcknowledgeCommand, args.Operation.Command))
				SignalSuccess(m_TempResult);
		}

		private void OnOperationRejected(object sender, OperationRejectedEventArgs args)
		{
			// Rejected and unhandled operations still count as acknowledged, because only
			// CommandFailed signals failure here.
			if(Equals(m_AcknowledgeCommand, args.Operation.Command))
				SignalSuccess(m_TempResult);
		}

		private void OnOperationUnhandled(object sender, OperationUnhandledEventArgs args)
		{
			if(Equals(m_AcknowledgeCommand, args.Operation.Command))
				SignalSuccess(m_TempResult);
		}

		private void OnCommandFailed(object sender, CommandFailedEventArgs args)
		{
			if(Equals(m_AcknowledgeCommand, args.Command))
				SignalFailure();
		}

		private void OnCommandDiscarded(object sender, CommandDiscardedEventArgs args)
		{
			if(Equals(m_AcknowledgeCommand, args.Command))
				m_AcknowledgeCommand = args.NewCommand;
		}

		/// <inheritdoc/>
		protected override void SignalFailure()
		{
			base.SignalFailure();

			// Handlers are removed after every outcome so the link does not keep a reference to a
			// finished token.
			Clean();
		}

		/// <inheritdoc/>
		protected override void SignalSuccess(object result)
		{
			base.SignalSuccess(result);

			Clean();
		}
	}
}

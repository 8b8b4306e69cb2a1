using System;

using DalroVio.Entities;

namespace DalroVio.Macroing
{
	/// <summary>
	/// Describes the execution logic for the <see cref="InvokeCommandMacroAction"/>.
	/// </summary>
	public class InvokeCommandMacroActionToken : MacroActionToken
	{
		private Command m_Command;
		/// <summary>
		/// Whether this token paused the communication link and therefore owns its resume.
		/// </summary>
		private bool m_PausedLink;
		/// <summary>
		/// Held between the acknowledgement and the reinitialization event, so that success can
		/// report the operation.
		/// </summary>
		private Operation m_ResultOperation;

		/// <summary>
		/// Gets the <see cref="MacroAction"/> associated with this <see cref="MacroActionToken"/>.
		/// </summary>
		public new InvokeCommandMacroAction Action
		{
			get
			{
				return (InvokeCommandMacroAction)base.Action;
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
		/// Gets the command that was invoked after this action was executed.<para/>
		/// Only valid while the <see cref="MacroActionToken"/> is in progress.
		/// </summary>
		protected Command InvokedCommand
		{
			get
			{
				return m_Command;
			}
		}

		/// <summary>
		/// Creates a new instance of the <see cref="InvokeCommandMacroActionToken"/> class.
		/// </summary>
		/// <param name="action">The <see cref="InvokeCommandMacroAction"/> that created this <see cref="MacroActionToken"/>.</param>
		/// <param name="macro">The <see cref="Macro"/> that owns this <see cref="MacroActionToken"/>.</param>
		public InvokeCommandMacroActionToken(InvokeCommandMacroAction action, Macro macro)
			: base(action, macro)
		{

		}

		/// <inheritdoc/>
		protected override void OnExecute(MacroActionArgs actionArgs)
		{
			// The link is paused only when it is not already paused, and Clean resumes it only if
			// this token paused it.
			if(Action.RequiresCommunicationPause && !RemoteableTarget.IsCommunicationLinkPaused)
			{
				RemoteableTarget.PauseCommunicationLink();
				m_PausedLink = true;
			}

			// Handlers are attached before the command is created and invoked, so no matching
			// event raised during the invoke call is missed.
			AttachEvents();
			// A null command is an error here, unlike in the function actions, where it means
			// immediate success.
			m_Command = Action.CreateCommand(actionArgs) ?? throw new NullReferenceException("Command creation failed");

			if(Action.Delay.HasValue)
				RemoteableTarget.InvokeCommand(m_Command, Action.Delay.Value, true, true);
			else
				RemoteableTarget.InvokeCommand(m_Command, true);
		}

		/// <inheritdoc/>
		protected override void OnAborted()
		{
			// Initialization handlers are detached as well, so a pending resume cannot later
			// signal on an aborted token.
			DetachInitializationEvents();

			Clean();
		}

		/// <inheritdoc/>
		protected override void OnPaused()
		{
			DetachInitializationEvents();

			Clean();
		}

		/// <inheritdoc/>
		protected override void OnReset()
		{
			DetachInitializationEvents();

			m_ResultOperation = null;

			Clean();
		}

		private void Clean()
		{
			DetachEvents();

			// Resumes the link only if this token paused it.
			if(m_PausedLink)
			{
				m_PausedLink = false;
				RemoteableTarget.ResumeCommunicationLink(Action.IgnoreDesynchronizationOnResume, true);
			}
		}

		private void AttachEvents()
		{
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

		private void OnCommandFailed(object sender, CommandFailedEventArgs args)
		{
			if(Equals(m_Command, args.Command))
				SignalFailure();
		}

		private void OnCommandDiscarded(object sender, CommandDiscardedEventArgs args)
		{
			// A discard counts as failure here, whereas the acknowledged function token follows
			// the replacement command instead.
			if(Equals(args.Command, m_Command))
				SignalFailure();
		}

		private void OnOperationExecuted(object sender, OperationExecutedEventArgs args)
		{
			// The null check keeps events raised before m_Command is assigned from matching a null
			// command.
			if(m_Command != null && Equals(m_Command, args.Operation.Command))
			{
				// Even an executed operation can fail if the success callbacks reject it.
				if(!Action._HasSucceeded(m_Command, args.Operation))
					SignalFailure();
				else
					BeginSignalSuccess(args.Operation);
			}
		}

		private void OnOperationIgnored(object sender, OperationIgnoredEventArgs args)
		{
			if(m_Command != null && Equals(m_Command, args.Operation.Command))
			{
				if(!Action._HasSucceeded(m_Command, args.Operation))
					SignalFailure();
				else
					BeginSignalSuccess(args.Operation);
			}
		}

		private void OnOperationRejected(object sender, OperationRejectedEventArgs args)
		{
			if(m_Command != null && Equals(m_Command, args.Operation.Command))
			{
				if(!Action._HasSucceeded(m_Command, args.Operation))
					SignalFailure();
				else
					BeginSignalSuccess(args.Operation);
			}
		}

		private void OnOperationUnhandled(object sender, OperationUnhandledEventArgs args)
		{
			if(m_Command != null && Equals(m_Command, args.Operation.Command))
			{
				if(!Action._HasSucceeded(m_Command, args.Operation))
					SignalFailure();
				else
					BeginSignalSuccess(args.Operation);
			}
		}

		/// <inheritdoc/>
		protected override void SignalFailure()
		{
			base.SignalFailure();

			Clean();
		}

		/// <summary>
		/// Callback being called when the underlying command has succeeded, and determines when success is signaled.
		/// </summary>
		/// <param name="operation">The <see cref="Operation"/> of the underlying command.</param>
		protected virtual void BeginSignalSuccess(Operation operation)
		{
			m_ResultOperation = operation;

			// When this token paused the link, success waits for the link to initialize again after
			// the resume in Clean; the handlers are attached before Clean triggers that resume.
			if(m_PausedLink)
				AttachInitializationEvents();
			else
				SignalSuccess(m_ResultOperation);

			// Clean resumes the paused link, which leads to the initialization or link-down event
			// awaited above.
			Clean();
		}

		private void AttachInitializationEvents()
		{
			// Detaching first keeps a repeated acknowledgement from subscribing the handlers
			// twice.
			DetachInitializationEvents();

			RemoteableTarget.InitializationSucceeded += OnInitializationSucceeded;
			RemoteableTarget.LinkDown += OnLinkDown;
		}

		private void DetachInitializationEvents()
		{
			RemoteableTarget.InitializationSucceeded -= OnInitializationSucceeded;
			RemoteableTarget.LinkDown -= OnLinkDown;
		}

		private void OnLinkDown(object sender, LinkDownEventArgs args)
		{
			// Handlers are detached before signaling, so the other initialization event cannot
			// signal again.
			DetachInitializationEvents();

			SignalFailure();
		}

		private void OnInitializationSucceeded(object sender, InitializationSucceededEventArgs args)
		{
			DetachInitializationEvents();

			SignalSuccess(m_ResultOperation);
		}
	}
}

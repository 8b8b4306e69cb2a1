using System;
using DalroVio.Audio.Common.Operations;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Features.PresetManager.Actions
{
    public class GetAvailablePresetsActionMacro : InvokeCommandMacroAction
    {
        private readonly string m_Description;
     
        public override string Name
        {
            get { return "Get available presets"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }


        /// <summary>
        /// No timeout, pause or desynchronization handling is set. A rejected reply counts as
        /// failure.
        /// </summary>
        public GetAvailablePresetsActionMacro(Command command, MemoryTypeEnum storage, MacroActionIsSupportedByCallback isSupportedBy)
            : base(command, null, false, false, isSupportedBy, null, _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Get the list of available presets on " + storage;
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new InnerInvokeCommandMacroActionToken(this, macro);
        }

        /// <summary>
        /// This class represents an <see cref="InvokeCommandMacroActionToken"/> specifically for <see cref="GetAvailablePresetsActionMacro"/>.
        /// </summary>
        private class InnerInvokeCommandMacroActionToken : InvokeCommandMacroActionToken
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="InnerInvokeCommandMacroActionToken"/> class.
            /// </summary>
            /// <param name="action">The <see cref="InvokeCommandMacroAction"/> representing the type of action that this <see cref="MacroActionToken"/> belongs to.</param>
            /// <param name="macro">The <see cref="Macro"/> representing the type of Macro that this <see cref="MacroActionToken"/> belongs to.</param>
            public InnerInvokeCommandMacroActionToken(InvokeCommandMacroAction action, Macro macro)
                : base(action, macro)
            {
            }

            /// <summary>
            /// Called when this <see cref="Macro"/> executed.
            /// </summary>
            /// <param name="actionArgs">The action args</param>
            protected override void OnExecute(MacroActionArgs actionArgs)
            {
                // While the command runs, unhandled replies to it are marked as handled with a
                // true result, so they are not treated as failures.
                AttachEvents();
                base.OnExecute(actionArgs);
            }

            /// <summary>
            /// Signals that the action has succeeded.
            /// </summary>
            /// <param name="result">The result of this <see cref="GetAvailablePresetsActionMacro"/>.</param>
            protected override void SignalSuccess(object result)
            {
                DetachEvents();
                base.SignalSuccess(result);
            }

            /// <summary>
            /// Every end state (success, skip, failure, abort, pause, reset) detaches the handler
            /// so it does not outlive the action.
            /// </summary>
            protected override void SignalSkipped()
            {
                DetachEvents();
                base.SignalSkipped();
            }

            /// <summary>
            /// Begins signals that the action has has succeeded.
            /// </summary>
            /// <param name="operation">The operation.</param>
            protected override void BeginSignalSuccess(Operation operation)
            {
                DetachEvents();
                base.BeginSignalSuccess(operation);
            }

            /// <summary>
            /// Signals that this <see cref="MacroAction"/> failed and that it should abort.
            /// </summary>
            protected override void SignalFailure()
            {
                DetachEvents();
                base.SignalFailure();
            }

            /// <summary>
            /// Called when this <see cref="Macro"/> aborted.
            /// </summary>
            protected override void OnAborted()
            {
                DetachEvents();
                base.OnAborted();
            }
            /// <summary>
            /// Called when this <see cref="Macro"/> paused.
            /// </summary>
            protected override void OnPaused()
            {
                DetachEvents();
                base.OnPaused();
            }
            /// <summary>
            /// Called when this <see cref="Macro"/> reset.
            /// </summary>
            protected override void OnReset()
            {
                DetachEvents();
                base.OnReset();
            }

            /// <summary>
            /// Attaches Events.
            /// </summary>
            private void AttachEvents()
            {
                // Detaching first prevents a double subscription if the token is executed again
                // without a terminal signal in between.
                DetachEvents();
                RemoteableTarget.OperationUnhandled += OnOperationUnhandled;
            }
            /// <summary>
            /// Detaches Events.
            /// </summary>
            private void DetachEvents()
            {
                RemoteableTarget.OperationUnhandled -= OnOperationUnhandled;
            }

            private void OnOperationUnhandled(object sender, OperationUnhandledEventArgs args)
            {
                // Only replies to this token's own invoked command are claimed; other unhandled
                // operations pass through.
                if (args.Operation.Command == InvokedCommand)
                {
                    args.Handled = true;
                    args.Result = true;
                }
            }
        }
    }
}

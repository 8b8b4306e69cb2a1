/*
 * Macro step that asks the device for its available presets in one storage area. For the length of
 * the execution, its token subscribes to the target's OperationUnhandled event and claims any
 * unhandled operation for the invoked command, marking it handled with a true result. Every way
 * the execution can end, pause or reset unsubscribes the handler again.
 */
using System;
using DalroVio.Entities;
using DalroVio.Macroing;

namespace DalroVio.Audio.Extensions.PresetManager.Actions
{
    public class GetAvailablePresetsActionMacro : InvokeCommandMacroAction
    {
        private readonly string m_Description;

        public GetAvailablePresetsActionMacro(Command command, MemoryTypeEnum storage, MacroActionIsSupportedByCallback isSupportedBy)
            : base(command, null, false, false, isSupportedBy, null, _Helper.HasSucceededIfNotRejected)
        {
            m_Description = "Get the list of available presets on " + storage;
        }

        public override string Name
        {
            get { return "Get available presets"; }
        }

        public override string Description
        {
            get { return m_Description; }
        }

        public override MacroActionToken CreateToken(Macro macro)
        {
            return new InnerInvokeCommandMacroActionToken(this, macro);
        }

        private class InnerInvokeCommandMacroActionToken : InvokeCommandMacroActionToken
        {
            public InnerInvokeCommandMacroActionToken(InvokeCommandMacroAction action, Macro macro) : base(action, macro) { }

            protected override void OnExecute(MacroActionArgs actionArgs)
            {
                // Subscribing before the base call means the handler is already registered when
                // the base execution starts.
                AttachEvents();
                base.OnExecute(actionArgs);
            }

            protected override void SignalSuccess(object result)
            {
                // Each exit path detaches before calling the base, so the handler cannot claim
                // operations once this token is done.
                DetachEvents();
                base.SignalSuccess(result);
            }

            protected override void SignalSkipped()
            {
                DetachEvents();
                base.SignalSkipped();
            }

            protected override void BeginSignalSuccess(Operation operation)
            {
                DetachEvents();
                base.BeginSignalSuccess(operation);
            }

            protected override void SignalFailure()
            {
                DetachEvents();
                base.SignalFailure();
            }

            protected override void OnAborted()
            {
                DetachEvents();
                base.OnAborted();
            }

            protected override void OnPaused()
            {
                DetachEvents();
                base.OnPaused();
            }

            protected override void OnReset()
            {
                DetachEvents();
                base.OnReset();
            }

            private void AttachEvents()
            {
                // Removing first keeps the handler subscribed only once, even if execution starts
                // again without a detach in between. Removing a handler that is not subscribed
                // does nothing.
                DetachEvents();
                RemoteableTarget.OperationUnhandled += OnOperationUnhandled;
            }

            private void DetachEvents()
            {
                RemoteableTarget.OperationUnhandled -= OnOperationUnhandled;
            }

            private void OnOperationUnhandled(object sender, OperationUnhandledEventArgs args)
            {
                // Only operations for this token's own command are claimed; all others stay
                // unhandled for other listeners.
                if (args.Operation.Command == InvokedCommand)
                {
                    args.Handled = true;
                    args.Result = true;
                }
            }
        }
    }
}

using System;
using System.ComponentModel;

namespace DalroVio.Macroing
{
    /// <summary>
    /// An object of type MacroToken represents an individual action instance.
    /// </summary>
    public abstract class MacroActionToken : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Guards state and result changes. PropertyChanged is raised while this lock is held, so
        /// the macro's handler runs inside it.
        /// </summary>
        private readonly object m_SyncRoot = new();
        private readonly MacroAction m_Action;
        private readonly Macro m_Macro;
        /// <summary>
        /// Stays Undefined until a success sets a real result.
        /// </summary>
        private object m_Result = MacroAction.Undefined;
        private MacroActionState m_State;

        /// <summary>
        /// Called when the Execute method is invoked and the action has passed all the validation.
        /// </summary>
        protected abstract void OnExecute(MacroActionArgs actionArgs);

        /// <summary>
        /// Called when the Execution has been aborted.
        /// </summary>
        protected abstract void OnAborted();

        /// <summary>
        /// Called when the token execution has been paused.
        /// </summary>
        /// <remarks>
        /// An action execution can't be paused using the SignalPaused method as there is not an actual state value for it, token actions should override this method
        /// and keep track of the action status to be able to succesfully resume their operation.
        /// </remarks>
        protected abstract void OnPaused();

        /// <summary>
        /// This is called when the token is about to start a new operation and for that it must reset its state status.
        /// </summary>
        protected abstract void OnReset();

        /// <summary>
        /// Occurs when a property on this Token changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Gets the result, if it is available.
        /// </summary>
        public object Result => m_Result;
        /// <summary>
        /// Gets the current state of the token.
        /// </summary>
        public MacroActionState State => m_State;

        /// <summary>
        /// Gets the macro this token lives in.
        /// </summary>
        protected Macro Macro => m_Macro;
        /// <summary>
        /// Gets the action of type MacroAction this token is generated from.
        /// </summary>
        public MacroAction Action => m_Action;

        /// <summary>
        /// Creates a new instance of type MacroToken.
        /// </summary>
        /// <param name="action">
        /// The action that created this token.
        /// </param>
        /// <param name="macro">
        /// The macro this token belongs.
        /// </param>
        protected MacroActionToken(MacroAction action, Macro macro)
        {
            if (action == null)
            {
                throw new ArgumentNullException("action");
            }

            if (macro == null)
            {
                throw new ArgumentNullException("macro");
            }

            m_Macro = macro;

            m_Action = action;
            m_State = MacroActionState.Queued;
        }

        /// <summary>
        /// Running is reported before validation. After OnExecute the macro moves on only when the
        /// token signals success, skip or failure.
        /// </summary>
        internal void _Execute(MacroActionArgs actionArgs)
        {
            lock (m_SyncRoot)
            {
                SetState(MacroActionState.Running);

                // A rejected action ends here as Skipped or Failed, depending on skip.
                if (m_Action._CanExecute(actionArgs, out bool skip))
                {
                    OnExecute(actionArgs);
                }
                else if (skip)
                {
                    SignalSkipped();
                }
                else
                {
                    SignalFailure();
                }
            }
        }

        /// <summary>
        /// A repeated signal of the same state raises nothing, so the macro advances only once.
        /// </summary>
        private bool SetState(MacroActionState value)
        {
            if (m_State != value)
            {
                m_State = value;

                OnPropertyChanged("State");

                return true;
            }

            return false;
        }

        private bool SetResult(object? value)
        {
            if (!Equals(m_Result, value))
            {
                m_Result = value!;

                OnPropertyChanged("Result");

                return true;
            }

            return false;
        }

        /// <summary>
        /// Only a Running or Paused token becomes Failed and gets OnAborted; queued or finished
        /// tokens are left as they are.
        /// </summary>
        internal void _Abort()
        {
            lock (m_SyncRoot)
            {
                if (m_State == MacroActionState.Running || m_State == MacroActionState.Paused)
                {
                    SetState(MacroActionState.Failed);
                    OnAborted();
                }
            }
        }

        /// <summary>
        /// Only a Running token can be paused.
        /// </summary>
        internal void _Pause()
        {
            lock (m_SyncRoot)
            {
                if (m_State == MacroActionState.Running)
                {
                    SetState(MacroActionState.Paused);
                    OnPaused();
                }
            }
        }

        internal void _Reset()
        {
            lock (m_SyncRoot)
            {
                // The result is cleared before the state returns to Queued. OnReset runs last so
                // the token can prepare before it runs again.
                SetResult(MacroAction.Undefined);
                SetState(MacroActionState.Queued);

                OnReset();
            }
        }

        /// <summary>
        /// Called when a property on this Token changed.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Signal the successful completion of this action.
        /// </summary>
        protected void SignalSuccess() => SignalSuccess(MacroAction.NoResult);

        /// <summary>
        /// Signal the successful completion of this action with a result.
        /// </summary>
        /// <remarks>
        /// Undefined cannot be used to signal a success from within the actions code. This method will throw an excetion inf the value passed in is equal to Undefined
        /// </remarks>
        /// <param name="result">
        /// The result of the operation.
        /// </param>
        protected virtual void SignalSuccess(object result)
        {
            lock (m_SyncRoot)
            {
                // Undefined is reserved for skipped or unfinished actions; GetActionState reads a
                // stored Undefined as Skipped. The parameterless overload stores NoResult instead.
                if (MacroAction.Undefined.Equals(result))
                {
                    throw new ArgumentException("The special value Undefined cannot be used to signal a success");
                }

                // The result is set before the state, so a listener reacting to the state change
                // reads the new result.
                SetResult(result);
                SetState(MacroActionState.Succeeded);
            }
        }

        /// <summary>
        /// Signal the successful skipping of this action.
        /// </summary>
        protected virtual void SignalSkipped()
        {
            lock (m_SyncRoot)
            {
                // The Undefined placeholder keeps the results list aligned with the actions.
                SetResult(MacroAction.Undefined);
                SetState(MacroActionState.Skipped);
            }
        }

        /// <summary>
        /// Called when the current action fails.
        /// </summary>
        protected virtual void SignalFailure()
        {
            lock (m_SyncRoot)
            {
                // A failure leaves the current result unchanged.
                SetState(MacroActionState.Failed);
            }
        }
    }
}

/*
 * Wraps another command and gives it a fixed parameter. When Parameter is set, it replaces
 * whatever the caller passes; otherwise the caller's argument is forwarded. Can-execute changes of
 * the wrapped command are re-raised with this wrapper as the sender.
 */
using System;
using System.Windows.Input;

namespace DalroVio.MVVM.Windows
{
    public class CommandWithParameter : ICommand
    {
        private ICommand m_command;

        #region Events and Handlers

        public event EventHandler CanExecuteChanged;

        #endregion

        #region Properties

        public ICommand Command
        {
            get { return m_command; }
            set
            {
                // Assigning the same command does nothing; otherwise the handler moves from the
                // old command to the new one, so only the current command drives this wrapper's
                // event.
                if (m_command == value) return;

                if (m_command != null)
                {
                    m_command.CanExecuteChanged -= Command_CanExecuteChanged;
                }

                m_command = value;
                if (m_command != null)
                {
                    m_command.CanExecuteChanged += Command_CanExecuteChanged;
                }
            }
        }

        public object Parameter { get; set; }

        #endregion

        #region Constructors

        public CommandWithParameter()
        {
        }

        public CommandWithParameter(ICommand command, object parameter = null)
        {
            Command = command;
            Parameter = parameter;
        }

        #endregion

        #region Event Callbacks

        private void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            OnCanExecuteChanged();
        }

        protected virtual void OnCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }

        #endregion

        public bool CanExecute(object parameter)
        {
            // With no command it cannot execute. For example, Parameter 5 and argument 7 pass 5,
            // while a null Parameter passes 7.
            var fallback = Parameter ?? parameter;
            return Command != null && Command.CanExecute(fallback);
        }

        public void Execute(object parameter)
        {
            var fallback = Parameter ?? parameter;
            // Without a command, execution does nothing.
            Command?.Execute(fallback);
        }
    }
}

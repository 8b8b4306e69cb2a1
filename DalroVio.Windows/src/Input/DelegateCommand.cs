using System;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// A command running an action and asking an optional predicate whether it can run; the
    /// parameter is ignored. CanExecuteChanged is raised by RaiseCanExecuteChanged.
    /// </summary>
    public class DelegateCommand : IDelegateCommand
    {
        private readonly Action m_execute;
        private readonly Func<bool> m_canExecute;

        public event EventHandler CanExecuteChanged;

        public DelegateCommand(Action execute, Func<bool> canExecute = null)
        {
            m_execute = execute ?? throw new ArgumentNullException(nameof(execute));
            m_canExecute = canExecute;
        }

        public bool CanExecute(object parameter)
        {
            return m_canExecute == null || m_canExecute();
        }

        /// <summary>
        /// Runs the action only while the command can execute.
        /// </summary>
        public void Execute(object parameter)
        {
            if (CanExecute(parameter))
            {
                m_execute();
            }
        }

        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

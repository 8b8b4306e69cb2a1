/*
 * Wraps a DesynchWindow's apply action as a command: a bound control is enabled by the window's
 * CanDoApply flag and runs DoApply when invoked. CanDoApply is only read when queried, so the
 * owner calls UpdateCanExecuteState after it changes to make controls re-check it.
 */
using System;
using System.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox.Commands
{
    public class ApplyCommand : ICommand
    {
        private DesynchWindow m_DesyncMessageBoxViewModel;
        public DesynchWindow DesyncMessageBoxViewModel { get { return m_DesyncMessageBoxViewModel; } private set { m_DesyncMessageBoxViewModel = value; } }

        public ApplyCommand(DesynchWindow p_DesyncMessageBoxViewModel)
        {
            m_DesyncMessageBoxViewModel = p_DesyncMessageBoxViewModel;
        }

        public bool CanExecute(object parameter)
        {
            // Reads the flag fresh on every query and ignores the parameter.
            return m_DesyncMessageBoxViewModel.CanDoApply;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            m_DesyncMessageBoxViewModel.DoApply();
        }

        /// <summary>
        /// Notifies the command processor to call <see cref="M:Armonia.UI.ViewModels.MessageBox.Commands.ApplyCommand.CanExecute(System.Object)"/>.
        /// </summary>
        public void UpdateCanExecuteState()
        {
            // Skipped when no control has subscribed yet, so an early call does nothing.
            if (CanExecuteChanged != null)
            {
                CanExecuteChanged(this, new EventArgs());
            }
        }
    }
}

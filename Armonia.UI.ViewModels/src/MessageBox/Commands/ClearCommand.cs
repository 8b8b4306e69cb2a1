/*
 * Unticks both the send and read flags on every item in a DesynchWindow's DesyncItems list,
 * leaving the items themselves in the list. It is enabled only while the window exists and holds
 * at least one item.
 */
using System;
using System.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox.Commands
{
    public class ClearCommand : ICommand
    {
        private DesynchWindow m_DesyncMessageBoxViewModel;
        public DesynchWindow DesyncMessageBoxViewModel { get { return m_DesyncMessageBoxViewModel; } private set { m_DesyncMessageBoxViewModel = value; } }

        public ClearCommand(DesynchWindow p_DesyncMessageBoxViewModel)
        {
            m_DesyncMessageBoxViewModel = p_DesyncMessageBoxViewModel;
        }

        public bool CanExecute(object parameter)
        {
            // Each check guards the next one, so a null window or null list yields false instead
            // of throwing; an empty list also yields false.
            return DesyncMessageBoxViewModel != null && DesyncMessageBoxViewModel.DesyncItems != null && DesyncMessageBoxViewModel.DesyncItems.Count > 0;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            foreach (var element in DesyncMessageBoxViewModel.DesyncItems)
            {
                element.DoSend = false;
                element.DoRead = false;
            }
        }
    }
}

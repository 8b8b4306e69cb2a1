/*
 * Sets the read flag of every item in a DesynchWindow's DesyncItems to one value. The command is
 * enabled only while the window and its list exist and the list is not empty.
 */
using System;
using System.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox.Commands
{
    public class ReadAllCommand : ICommand
    {
        private DesynchWindow m_DesyncMessageBoxViewModel;
        public DesynchWindow DesyncMessageBoxViewModel { get { return m_DesyncMessageBoxViewModel; } private set { m_DesyncMessageBoxViewModel = value; } }

        public ReadAllCommand(DesynchWindow p_DesyncMessageBoxViewModel)
        {
            m_DesyncMessageBoxViewModel = p_DesyncMessageBoxViewModel;
        }

        public bool CanExecute(object parameter)
        {
            return DesyncMessageBoxViewModel != null && DesyncMessageBoxViewModel.DesyncItems != null && DesyncMessageBoxViewModel.DesyncItems.Count > 0;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            bool doRead = true;
            // Only a boxed bool overrides the default: false unticks every item, while null or any
            // other type, such as the string "false", ticks them all.
            if (parameter is bool) { doRead = (bool)parameter; }

            foreach (var element in DesyncMessageBoxViewModel.DesyncItems)
            {
                element.DoRead = doRead;
            }
        }
    }
}

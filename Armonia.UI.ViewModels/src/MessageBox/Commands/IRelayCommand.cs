/*
 * Lets the owner tell bound controls to query CanExecute again.
 */
using System.Windows.Input;

namespace Armonia.UI.ViewModels.MessageBox.Commands
{
    public interface IRelayCommand : ICommand
    {
        void UpdateCanExecuteState();
    }
}

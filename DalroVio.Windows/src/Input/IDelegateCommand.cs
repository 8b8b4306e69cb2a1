using System.Windows.Input;

namespace DalroVio.Windows.Input
{
    /// <summary>
    /// A command whose owner tells it when CanExecute may have changed.
    /// </summary>
    public interface IDelegateCommand : ICommand
    {
        void RaiseCanExecuteChanged();
    }
}

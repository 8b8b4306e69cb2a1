using System.Windows.Input;

namespace DalroVio.Windows.Input
{
    public static class ICommandExtensions
    {
        /// <summary>
        /// Raises CanExecuteChanged when the command is a <see cref="IDelegateCommand"/>; other
        /// commands are left alone (false).
        /// </summary>
        public static bool TryRaiseCanExecuteChanged(this ICommand command)
        {
            if (command is IDelegateCommand delegateCommand)
            {
                delegateCommand.RaiseCanExecuteChanged();
                return true;
            }
            return false;
        }
    }
}

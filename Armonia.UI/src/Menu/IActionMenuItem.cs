using Caliburn.Micro;

namespace Armonia.UI.Menu
{
    /// <summary>
    /// Command-style menu item. Callers check CanExecute before Execute, and call
    /// ReEvaluateCanExecute when the state it depends on changes.
    /// </summary>
    public interface IActionMenuItem:IMenuItem
    {
        /// <summary>
        /// Gets a bool value indicating if the contextual menu item can execute
        /// </summary>
        bool CanExecute { get; }

        /// <summary>
        /// Re-evaluates the current CanExecute state of the contextual menu item
        /// </summary>
        void ReEvaluateCanExecute();

        /// <summary>
        /// Executes the command provided by the contextual menu item
        /// </summary>
        void Execute();
    }
}

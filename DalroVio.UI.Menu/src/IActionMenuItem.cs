namespace DalroVio.UI.Menu
{
    /// <inheritdoc cref="IMenuItem" />
    /// <summary>
    /// Provides a default menu item (text) with an action to execute. (Click)
    /// </summary>
    public interface IActionMenuItem : IMenuItem
    {
        /// <summary>
        /// Whether the item can run; refreshed only by ReEvaluateCanExecute, so read it after that
        /// call.
        /// </summary>
        bool CanExecute { get; }
        void ReEvaluateCanExecute();
        void Execute();
    }
}

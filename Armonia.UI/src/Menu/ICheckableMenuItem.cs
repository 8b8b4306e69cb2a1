namespace Armonia.UI.Menu
{
    /// <summary>
    /// A menu item that shows a checked state.
    /// </summary>
    public interface ICheckableMenuItem : IMenuItem
    {
        /// <summary>
        /// Gets a bool value indicating if this menu item is checked
        /// </summary>
        bool IsChecked { get; }
    }
}

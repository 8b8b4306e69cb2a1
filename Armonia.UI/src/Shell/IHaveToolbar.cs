namespace Armonia.UI.Shell
{
    /// <summary>
    /// Describes the interface that must implement a shell tab if wants a toolbar
    /// </summary>
    public interface IHaveToolbar
    {
        /// <summary>
        /// Gets the toolbar for this tab
        /// </summary>
        object Toolbar { get; }
    }
}

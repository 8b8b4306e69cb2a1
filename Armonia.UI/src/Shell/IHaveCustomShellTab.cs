namespace Armonia.UI.Shell
{
    /// <summary>
    /// A shell pane that supplies its own view model for a custom tab header.
    /// </summary>
    public interface IHaveCustomShellTab : IShellPane
    {
        /// <summary>
        /// Gets the custom view model for custom shell tab
        /// </summary>
        object CustomShellTabViewModel { get; }
    }
}

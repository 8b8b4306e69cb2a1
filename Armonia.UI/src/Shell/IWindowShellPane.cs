namespace Armonia.UI.Shell
{
    /// <summary>
    /// A shell pane shown as a window of its own, as the options pane is.
    /// </summary>
    public interface IWindowShellPane : IShellPane
    {
    }
}

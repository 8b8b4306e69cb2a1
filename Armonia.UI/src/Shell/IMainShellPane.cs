namespace Armonia.UI.Shell
{
    /// <summary>
    /// The shell's main system pane (IShell.MainSystemPane).
    /// </summary>
    public interface IMainShellPane : IShellPane
    {
    }
}

using Caliburn.Micro;

namespace Armonia.UI.Shell
{
    /// <summary>
    /// A pane hosted by the shell (IShell.Panes); its parent is the shell.
    /// </summary>
    public interface IShellPane : IScreen, IChild<IShell>, DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority,
                                  DalroVio.MVVM.Windows.Interfaces.ISurvivable
    {
        /// <summary>
        /// Brings this pane forward in its shell
        /// </summary>
        /// <returns>Whether the pane was shown</returns>
        bool Show();
    }
}

using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Shell
{
    /// <summary>
    /// A shell pane that can be docked, floated or tabbed by the shell's dock manager (mode, rules, pin state, side hint).
    /// </summary>
    public interface IDockableShellPane : IShellPane, IDockable
    {
    }
}

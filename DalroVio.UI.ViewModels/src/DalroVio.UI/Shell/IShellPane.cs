using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;
using DalroVio.MVVM.Windows.Interfaces;

namespace DalroVio.UI.Shell
{
    /// <summary>
    /// A pane hosted by the shell; its parent is the shell. A persistent pane survives its
    /// deactivation, so the shell can come back to it.
    /// </summary>
    public interface IShellPane : IScreen, IChild<IShell>, IUnique, IHaveImageResource, ISurvivable
    {
    }
}

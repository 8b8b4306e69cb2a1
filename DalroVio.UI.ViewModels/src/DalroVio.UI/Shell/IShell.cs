using Caliburn.Micro;

namespace DalroVio.UI.Shell
{
    /// <summary>
    /// The shell of a program on the DalroVio UI: the root view model the bootstrapper shows (after
    /// the splash screen) and brings forward when the program is launched again.
    /// </summary>
    public interface IShell : IScreen
    {
    }
}

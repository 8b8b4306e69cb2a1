using Caliburn.Micro;

namespace Armonia.UI.SplashScreen
{
    /// <summary>
    /// The screen shown while the program starts, before the shell.
    /// </summary>
    public interface ISplashScreen : IScreen
    {
    }
}

using System.ComponentModel.Composition;
using DalroVio.UI.Menu;
using DalroVio.UI.Options;
using DalroVio.UI.Shell;
using DalroVio.UI.StatusBar;

namespace ArmoniaProManager.Shell
{
    /// <summary>
    /// The program's shell: the DalroVio shell with this program's menu, status bar and options pane.
    /// Its view is the DalroVio shell's (the bootstrapper's view locator walks up to the base type).
    /// </summary>
    [Export(typeof(IShell))]
    public class ViewModel : DalroVio.UI.ViewModels.Shell.Shell
    {
        [ImportingConstructor]
        public ViewModel(IMenu menu, IStatusBar statusBar, IOptionsPane optionsPane)
            : base(menu, statusBar, optionsPane)
        {
        }
    }
}

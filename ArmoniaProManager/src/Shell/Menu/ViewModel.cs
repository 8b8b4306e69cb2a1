/*
 * Exports the application's main menu to MEF as IMenu, passing a fixed GUID to the base menu.
 */
using System.ComponentModel.Composition;
using DalroVio.UI.Menu;
using DalroVio.UI.ViewModels.Menu;

namespace ArmoniaProManager.Shell.Menu
{
    [Export(typeof(IMenu))]
    public class ViewModel : DalroVio.UI.ViewModels.Menu.Menu
    {
        public ViewModel() : base(new System.Guid("CD89EF7C-2CBB-49A8-8B21-E6AF65213614"))
        {
        }
    }
}

/*
 * Acts as one menu item and conducts command view models, keeping all of them active at once.
 */
using Caliburn.Micro;
using Armonia.UI.ViewModels.Base;
namespace Armonia.UI.Views.Menu
{
    public class MenuItem : Conductor<CommandViewModel>.Collection.AllActive, IMenuItem
    {
    }
}

/*
 * Holds menu items as Caliburn.Micro children and keeps every one of them active together.
 */
using Caliburn.Micro;
using DalroVio.Command;
using DalroVio.OEM.MVVM;

namespace Armonia.UI.Views.Menu
{
    public class Menu : Conductor<IMenuItem>.Collection.AllActive
    {

    }
}

using Armonia.UI.Menu;
using System.Linq;
using Caliburn.Micro;
using P=DalroVio;
using PM=DalroVio.MVVM;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// A context menu is a menu that is activated and deactivated, and its parent is the
    /// IHaveContextMenu that created it.
    /// </summary>
    public interface IContextMenu : IMenu, PM.Interfaces.IUnique, IChild, IChild<IHaveContextMenu>, IActivate, IDeactivate
    {
        /// <summary>
        /// Gets a bool value indicating if the contextual menu accepts items from a contextual provider that
        /// specifies a collaboration for shared items with the current contextual menu
        /// </summary>
        bool AcceptsSharedItems { get; }
    }
}

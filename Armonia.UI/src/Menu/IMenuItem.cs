/*
 * Menu items form a tree. Each item has a display name, a description, a priority, an image and a
 * unique id. It sits under a parent through IChild and holds its own sub-items in Items.
 */
using P=DalroVio;
using Caliburn.Micro;

namespace Armonia.UI.Menu
{
    public interface IMenuItem : IHaveDisplayName,
                                        DalroVio.MVVM.Interfaces.IHaveDescription,
                                        DalroVio.MVVM.Interfaces.IHavePriority,
                                        IParent<IMenuItem>,
                                        DalroVio.MVVM.Interfaces.IHaveImageResource,
                                        DalroVio.MVVM.Interfaces.IUnique,
                                        IChild
    {
        /// <summary>
        /// Gets the collection of sub-items of this menu item
        /// </summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}

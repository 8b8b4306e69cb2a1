using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.Menu
{
    /// <summary>
    /// An item is itself a parent, so items can nest to any depth through Items.
    /// </summary>
    public interface IMenuItem : IChild, IHaveDisplayName, IHaveDescription, IHavePriority, IParent<IMenuItem>,
        IHaveImageResource, IUnique
    {
        /// <summary>
        /// The children items of the menu.
        /// </summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}

using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.Menu
{
    /// <summary>
    /// A root menu; unlike an item it has no display name, priority or image.
    /// </summary>
    public interface IMenu : IParent<IMenuItem>, IUnique, IChild
    {
        /// <summary>
        /// The children items of the menu.
        /// </summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}

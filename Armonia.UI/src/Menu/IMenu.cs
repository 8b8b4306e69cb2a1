using P=DalroVio;
using Caliburn.Micro;

namespace Armonia.UI.Menu
{
    /// <summary>
    /// The root menu. Its items may themselves have sub-items.
    /// </summary>
    public interface IMenu : IParent<IMenuItem>, DalroVio.MVVM.Interfaces.IUnique, IChild
    {
        /// <summary>
        /// Gets the collection of menu items of this menu
        /// </summary>
        BindableCollection<IMenuItem> Items { get; }
    }
}

using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.StatusBar
{
    /// <summary>
    /// A group of status bar items, child of the status bar.
    /// </summary>
    public interface IStatusBarItemGroup : IChild<IStatusBar>, IParent<IStatusBarItem>, IUnique, IHavePriority
    {
        /// <summary>
        /// Gets the items of this group
        /// </summary>
        BindableCollection<IStatusBarItem> Items { get; }
    }
}

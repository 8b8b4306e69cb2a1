using Caliburn.Micro;

namespace Armonia.UI.StatusBar
{
    /// <summary>
    /// A group of status bar items, child of the status bar.
    /// </summary>
    public interface IStatusBarItemGroup : IChild<IStatusBar>, IChild, IParent<IStatusBarItem>, IHaveDisplayName,
                                           DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority, IActivate
    {
        /// <summary>
        /// Gets the items of this group
        /// </summary>
        BindableCollection<IStatusBarItem> Items { get; }
    }
}

using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.StatusBar
{
    /// <summary>
    /// The root of the status bar: it holds the item groups.
    /// </summary>
    public interface IStatusBar : IParent<IStatusBarItemGroup>, IUnique, IChild
    {
        /// <summary>
        /// Gets the groups of this status bar
        /// </summary>
        BindableCollection<IStatusBarItemGroup> Groups { get; }
    }
}

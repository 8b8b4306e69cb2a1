using Caliburn.Micro;

namespace Armonia.UI.StatusBar
{
    /// <summary>
    /// The root of the status bar: it holds the item groups.
    /// </summary>
    public interface IStatusBar : IParent<IStatusBarItemGroup>, DalroVio.MVVM.Interfaces.IUnique, IChild, IActivate
    {
        /// <summary>
        /// Gets the groups of this status bar
        /// </summary>
        BindableCollection<IStatusBarItemGroup> Groups { get; }
    }
}

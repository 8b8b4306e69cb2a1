using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.StatusBar
{
    /// <summary>
    /// An item shown in a status bar group.
    /// </summary>
    public interface IStatusBarItem : IChild<IStatusBarItemGroup>, IHaveDescription, IUnique, IHavePriority
    {
    }
}

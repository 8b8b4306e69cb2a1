using Caliburn.Micro;

namespace Armonia.UI.StatusBar
{
    /// <summary>
    /// An item shown in a status bar group.
    /// </summary>
    public interface IStatusBarItem : IChild<IStatusBarItemGroup>, IChild, DalroVio.MVVM.Interfaces.IHaveDescription,
                                      DalroVio.MVVM.Interfaces.IUnique, DalroVio.MVVM.Interfaces.IHavePriority, IActivate
    {
    }
}

using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.Options
{
    /// <summary>
    /// An option item, child of an option group.
    /// </summary>
    public interface IOptionItem : IHaveDisplayName, IHaveDescription, IChild<IOptionItemGroup>, IUnique, IHavePriority
    {
    }
}

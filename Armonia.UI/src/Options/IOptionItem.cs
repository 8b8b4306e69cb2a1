using P=DalroVio;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Options
{
    /// <summary>
    /// Describes the interface that must implement an option item
    /// </summary>
    public interface IOptionItem : Caliburn.Micro.IHaveDisplayName,
                                             DalroVio.MVVM.Interfaces.IHaveDescription,
                                             Caliburn.Micro.IChild<IOptionItemGroup>, 
                                             Caliburn.Micro.IChild,
                                             DalroVio.MVVM.Interfaces.IUnique,
                                             DalroVio.MVVM.Interfaces.IHavePriority
    {
        /// <summary>
        /// Applies this option item 
        /// </summary>
        void ApplyOption();
    }
}

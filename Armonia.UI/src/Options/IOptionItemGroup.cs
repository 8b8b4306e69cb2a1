using P=DalroVio;
using Caliburn.Micro;
using DalroVio.MVVM;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Options
{
    /// <summary>
    /// Defines the interface that must inherit the option items group for options window
    /// </summary>
    public interface IOptionItemGroup : Caliburn.Micro.IHaveDisplayName,
                                                DalroVio.MVVM.Interfaces.IHaveDescription,
                                                Caliburn.Micro.IChild<IOptionsPane>,
                                                Caliburn.Micro.IChild, 
                                                Caliburn.Micro.IParent<IOptionItem>, 
                                                Caliburn.Micro.IParent,
                                                DalroVio.MVVM.Interfaces.IUnique,
                                                DalroVio.MVVM.Interfaces.IHaveImageResource,
                                                DalroVio.MVVM.Interfaces.IHavePriority
    {
        /// <summary>
        /// Gets all the options items
        /// </summary>
        BindableCollection<IOptionItem> Items { get; }

        /// <summary>
        /// Whether the group is disabled while the user interface is locked.
        /// </summary>
        bool IsDisabledOnLock { get; set; }
    }
}

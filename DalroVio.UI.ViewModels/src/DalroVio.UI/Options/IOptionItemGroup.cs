using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace DalroVio.UI.Options
{
    /// <summary>
    /// A group of option items, child of the options pane.
    /// </summary>
    public interface IOptionItemGroup : IChild<IOptionsPane>, IParent<IOptionItem>, IUnique, IHaveImageResource, IHavePriority
    {
        /// <summary>
        /// Gets the option items of this group
        /// </summary>
        BindableCollection<IOptionItem> Items { get; }
    }
}

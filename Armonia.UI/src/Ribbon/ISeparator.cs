using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Ribbon
{
    /// <summary>
    /// A ribbon item drawn as a divider between the items of a group or item container.
    /// </summary>
    public interface ISeparator : IRibbonItem, IHaveDisplayName, IHaveDescription, IHaveImageResource, IHaveImageSizeHint
    {
    }
}

using Caliburn.Micro;
using DalroVio.MVVM.Interfaces;

namespace Armonia.UI.Ribbon
{
    /// <summary>
    /// An element placed in a ribbon group or item container. The plainest item (a separator)
    /// carries only identity, priority and parent.
    /// </summary>
    public interface IRibbonItem : IChild, IUnique, IHavePriority
    {
    }
}

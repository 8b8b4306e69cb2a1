using P=DalroVio;
using PM=DalroVio.MVVM;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Marks an object that can reach the context menu service.
    /// </summary>
    public interface IContextMenuServiceAware
    {
        /// <summary>
        /// Gets the contextual menu service instance
        /// </summary>
        IContextMenuService Service { get; }
    }
}

using P=DalroVio;
using PM=DalroVio.MVVM;

namespace Armonia.UI.ContextMenu
{
    /// <summary>
    /// Creates the context menu for this instance. The context is optional and may be null.
    /// </summary>
    public interface IHaveContextMenu
    {
        /// <summary>
        /// Creates the contextual menu that relies to the current instance
        /// </summary>
        /// <param name="context">The context of the contextual menu to be created</param>
        /// <returns>A contextual menu instance</returns>
        IContextMenu CreateContextMenu(object context = null);
    }
}

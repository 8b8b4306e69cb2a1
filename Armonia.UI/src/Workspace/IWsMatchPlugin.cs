using DalroVio.Audio.Entities;

namespace Armonia.UI.Workspace
{
    /// <summary>
    /// The plug-in that lists the discovered devices while the workspace matches them with its offline entities.
    /// </summary>
    public interface IWsMatchPlugin
    {
        /// <summary>
        /// Whether the plug-in's list is shown (while the workspace is in its match mode).
        /// </summary>
        bool IsVisible { get; set; }

        /// <summary>
        /// The device that follows <paramref name="current"/> in the list, to be matched next.
        /// </summary>
        RemoteEntityWrapper GetNextEntityWrapper(RemoteEntityWrapper current);
    }
}

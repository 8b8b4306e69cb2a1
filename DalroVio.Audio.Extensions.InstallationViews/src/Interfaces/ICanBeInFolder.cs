using System.ComponentModel;
using DalroVio.Entities;

namespace DalroVio.Audio.Extensions.InstallationViews.Interfaces
{
    /// <summary>
    /// An item of the pages tree (a page or a folder): its name, parent folder and place among
    /// its siblings, and the drag-over flags the tree shows while an item is dragged over it.
    /// </summary>
    public interface ICanBeInFolder : INotifyPropertyChanged, IStatusAware
    {
        string Name { get; }
        ICanBeInFolder Parent { get; set; }
        uint Index { get; set; }
        bool IsDraggingOverFromAbove { get; set; }
        bool IsDraggingOverFromBelow { get; set; }
    }
}

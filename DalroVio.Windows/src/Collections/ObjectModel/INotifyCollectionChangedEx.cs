using System.Collections.Specialized;
using DalroVio.Interfaces;

namespace DalroVio.Windows.Collections.ObjectModel
{
    /// <summary>
    /// Collection change notifications that can be paused (<see cref="INotifyPausable.IsNotifying"/>) and
    /// re-announced as a reset (<see cref="INotifyPausable.Refresh"/>).
    /// </summary>
    public interface INotifyCollectionChangedEx : INotifyCollectionChanged, INotifyPausable
    {
    }
}

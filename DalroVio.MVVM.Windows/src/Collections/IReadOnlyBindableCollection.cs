using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
    /// <summary>
    /// A read-only observable collection that raises its change notices on the UI thread, so views
    /// can bind to it directly.
    /// </summary>
    public interface IReadOnlyBindableCollection<out T> : IReadOnlyObservableCollection<T>
    {
        /// <summary>
        /// Raises a reset notice, so bound views read the items again.
        /// </summary>
        void Refresh();
    }
}

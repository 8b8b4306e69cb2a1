using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
    /// <summary>
    /// A read-only observable list that raises its change notices on the UI thread.
    /// </summary>
    public interface IReadOnlyBindableList<out T> : IReadOnlyObservableList<T>, IReadOnlyBindableCollection<T>
    {
    }
}

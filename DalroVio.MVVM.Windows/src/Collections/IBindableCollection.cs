using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
    /// <summary>
    /// An observable collection that raises its change notices on the UI thread, so views can bind
    /// to it directly (no <see cref="SyncronizedReadOnlyBindableCollection{T}"/> is needed over it).
    /// </summary>
    public interface IBindableCollection<T> : IObservableCollection<T>
    {
    }
}

using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
    /// <summary>
    /// An observable list that raises its change notices on the UI thread.
    /// </summary>
    public interface IBindableList<T> : IObservableList<T>, IBindableCollection<T>
    {
    }
}

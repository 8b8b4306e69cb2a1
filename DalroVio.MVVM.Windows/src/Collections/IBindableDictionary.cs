using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
    /// <summary>
    /// An observable dictionary that raises its change notices on the UI thread.
    /// </summary>
    public interface IBindableDictionary<TKey, TValue> : IObservableDictionary<TKey, TValue>
    {
    }
}

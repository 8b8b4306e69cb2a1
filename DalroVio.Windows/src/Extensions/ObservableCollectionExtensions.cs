using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Caliburn.Micro;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Windows.Extensions
{
    /// <summary>
    /// Read-only views of observable collections for bindings.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// A read-only view of <paramref name="collection" /> whose change notices are raised on the UI thread.
        /// </summary>
        public static IEnumerable<T> AsReadOnlyDispatched<T>(this SimpleObservableCollection<T> collection)
        {
            return new DispatchedReadOnlyView<T>(collection);
        }

        private sealed class DispatchedReadOnlyView<T> : IEnumerable<T>, INotifyCollectionChanged
        {
            private readonly SimpleObservableCollection<T> m_source;

            public DispatchedReadOnlyView(SimpleObservableCollection<T> source)
            {
                m_source = source;
                m_source.CollectionChanged += (s, e) => Execute.OnUIThread(() => CollectionChanged?.Invoke(this, e));
            }

            public event NotifyCollectionChangedEventHandler CollectionChanged;

            public IEnumerator<T> GetEnumerator() => m_source.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}

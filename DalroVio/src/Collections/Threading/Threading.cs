/*
 * Two internal wrappers hand a plain dictionary or list, together with an observable counterpart,
 * straight to read-only observable base classes and add no behaviour of their own.
 */
namespace DalroVio.Collections.Threading
{
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using DalroVio.Collections.ObjectModel;

    internal class ThreadUnsafeReadOnlyObservableDictionary<TK, TV> : ReadOnlyObservableDictionary<TK, TV>
    {
        internal ThreadUnsafeReadOnlyObservableDictionary(
            IDictionary<TK, TV> unsafeSource, IObservableDictionary<TK, TV> observable)
            : base(unsafeSource, observable)
        {
        }
    }

    internal class ThreadUnsafeReadOnlyObservableCollection<T> : SimpleReadOnlyObservableCollection<T>
    {
        /// <summary>
        /// The same observable instance fills both the second and third base constructor arguments.
        /// </summary>
        internal ThreadUnsafeReadOnlyObservableCollection(
            IList<T> unsafeSource, IObservableEnumerable<T> observable)
            : base(unsafeSource, observable, observable)
        {
        }
    }
}

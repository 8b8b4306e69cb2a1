using System;
using System.Collections.Generic;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Extensions
{
    /// <summary>
    /// Provides extensions for component wrappers.
    /// </summary>
    public static class BaseComponentWrapperExtensions
    {
        /// <summary>
        /// Resets and initializes the wrapper objects collection with the provided sequence of items.
        /// </summary>
        /// <typeparam name="T">The type of the elements of the sequence.</typeparam>
        /// <param name="collection">Collection to be initialized with the provided sequence.</param>
        /// <param name="items">The sequence of items used to initialize the collection.</param>
        public static void Initialize<T>(this BindableCollection<T> collection, System.Collections.Generic.IEnumerable<T> items) where T : BaseComponentWrapper
        {
            // Turning notifications off makes the clear and the adds raise no per-item events; the
            // single Refresh then tells the UI to rebuild once.
            collection.IsNotifying = false;
            // The old wrappers are disposed before being removed, which, for impedance wrappers,
            // detaches their handlers from the remote components.
            collection.DisposeAndClear();
            collection.AddRange(items);
            // Notifications must be turned back on before Refresh, otherwise the reset event would
            // be suppressed too.
            collection.IsNotifying = true;
            collection.Refresh();
        }

        /// <summary>
        /// Resets and initializes the wrapper objects collection with the provided item.
        /// </summary>
        /// <typeparam name="T">The type of the element.</typeparam>
        /// <param name="collection">Collection to be initialized with the provided item.</param>
        /// <param name="item">The item used to initialize the collection.</param>
        public static void Initialize<T>(this BindableCollection<T> collection, T item) where T : BaseComponentWrapper
        {
            collection.IsNotifying = false;
            collection.DisposeAndClear();
            collection.Add(item);
            collection.IsNotifying = true;
            collection.Refresh();
        }

        /// <summary>
        /// Resets and initializes the wrapper objects collection with the provided sequence of items.
        /// </summary>
        /// <typeparam name="T">The type of the elements of the sequence.</typeparam>
        /// <param name="collection">Collection to be initialized with the provided sequence.</param>
        /// <param name="getItems">Function that retrieves the sequence of items used to initialize the collection.</param>
        public static void Initialize<T>(this BindableCollection<T> collection, Func<IEnumerable<T>> getItems) where T : BaseComponentWrapper
        {
            // The item sequence is fetched only here, after the call, so a lazy sequence is
            // enumerated while notifications are off.
            collection.Initialize(getItems.Invoke());
        }
    }
}

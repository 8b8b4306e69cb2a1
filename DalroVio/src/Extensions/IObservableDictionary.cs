/*
 * Adds an extension that wraps an observable dictionary in a ReadOnlyObservableDictionary built
 * over that same dictionary.
 */
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Extensions
{
    public static class IObservableDictionary
    {
        public static ReadOnlyObservableDictionary<TK, TV> AsReadOnlyObservable<TK, TV>(this IObservableDictionary<TK, TV> me)
        {
            return new ReadOnlyObservableDictionary<TK, TV>(me);
        }
    }
}

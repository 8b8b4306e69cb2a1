/*
 * Wraps an observable dictionary in a read-only observable dictionary through an extension call.
 */
using DalroVio.Collections.ObjectModel;

namespace DalroVio.Extensions;
public static class IObservableDictionaryExtensions
{
	public static ReadOnlyObservableDictionary<TK, TV> AsReadOnlyObservable<TK, TV>(this IObservableDictionary<TK, TV> me) {
		return new ReadOnlyObservableDictionary<TK, TV>(me);
	}
}

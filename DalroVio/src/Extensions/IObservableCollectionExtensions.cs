using DalroVio.Collections.ObjectModel;
using System.Collections.ObjectModel;

namespace DalroVio.Extensions;
public static class IObservableCollectionExtensions
{
	public static ReadOnlyCollection<T> AsReadOnly<T>(this IObservableList<T> collection){
		return new ReadOnlyCollection<T>(collection);
	}

	/// <summary>
	/// Wraps the collection, so the wrapper tracks later changes to it instead of taking a copy.
	/// </summary>
	public static SimpleReadOnlyObservableCollection<T> AsReadOnlyObservable<T>(this IObservableList<T> collection) {
		return new SimpleReadOnlyObservableCollection<T>(collection);
	}

	public static ReadOnlyObservableCollection<T> AsReadOnlyObservable<T>(this ObservableCollection<T> collection) {
		return new ReadOnlyObservableCollection<T>(collection);
	}

	/// <summary>
	/// Wraps a list that announces its changes (the observable collections here are lists), so the
	/// wrapper tracks later changes to it.
	/// </summary>
	public static SimpleReadOnlyObservableCollection<T> AsReadOnlyObservable<T>(this IObservableCollection<T> collection) {
		return new SimpleReadOnlyObservableCollection<T>((IObservableList<T>)collection);
	}
}

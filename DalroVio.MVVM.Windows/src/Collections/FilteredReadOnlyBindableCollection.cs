/*
 * Builds a filtered, read-only view whose change and property notices are raised through
 * Execute.OnUIThread. The first two constructors wrap a source that is not yet bindable in a
 * SyncronizedReadOnlyBindableCollection and chain to the third. The third constructor hands the
 * source and filter to the base FilteredReadOnlyObservableCollection.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;
using static DalroVio.Extensions.IEnumerableExtensions;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// A specialized <see cref="FilteredReadOnlyObservableCollection{TSource,TResult}"/> that is synchronized with the UI thread.
	/// </summary>
	public class FilteredReadOnlyBindableCollection<TSource, TResult> : FilteredReadOnlyObservableCollection<TSource, TResult>, IBindableList<TResult>, IReadOnlyBindableList<TResult>
	{
		#region Constructors (3)

		public FilteredReadOnlyBindableCollection(ObservableCollection<TSource> collection, WhereSelector<TSource, TResult> filter)
			: this(new SyncronizedReadOnlyBindableCollection<TSource>(collection), filter)
		{
			// Set only where this class built the wrapper itself; the third constructor receives
			// the caller's collection and leaves it unset.
			ShouldDisposeObservedList = true;
		}

		public FilteredReadOnlyBindableCollection(IObservableEnumerable<TSource> collection, WhereSelector<TSource, TResult> filter)
			: this(new SyncronizedReadOnlyBindableCollection<TSource>(collection), filter)
		{
			ShouldDisposeObservedList = true;
		}

		public FilteredReadOnlyBindableCollection(IBindableCollection<TSource> collection, WhereSelector<TSource, TResult> filter)
			: base(collection, filter)
		{
		}

		#endregion Constructors
		#region Methods (2)

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			// The base raise is moved onto the UI thread so that bound views receive events on
			// their own thread.
			Execute.OnUIThread(() => base.OnCollectionChanged(e));
		}

		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			Execute.OnUIThread(() => base.OnPropertyChanged(e));
		}

		#endregion Methods
	}
}

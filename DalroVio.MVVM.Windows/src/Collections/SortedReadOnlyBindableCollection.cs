/*
 * Keeps a sorted read-only view, ordered by a BaseSortConfig, whose notices are raised on the UI
 * thread. The first two constructors put their source inside a
 * SyncronizedReadOnlyBindableCollection and chain to the third. The third constructor hands the
 * bindable source and the sort settings to the base.
 */
using System.Collections.ObjectModel;
using Caliburn.Micro;
using DalroVio.Collections;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// A specialized <see cref="SortedReadOnlyObservableCollection{TSource}"/> that's synced with UI thread.
	/// </summary>
	public class SortedReadOnlyBindableCollection<TSource> : SortedReadOnlyObservableCollection<TSource>, IBindableList<TSource>, IReadOnlyBindableList<TSource>
	{
		#region Constructors (3)

		public SortedReadOnlyBindableCollection(ObservableCollection<TSource> collection, BaseSortConfig<TSource> sortMode)
			: this(new SyncronizedReadOnlyBindableCollection<TSource>(collection), sortMode)
		{
			// Marked here because this instance created the wrapper; the third constructor never
			// sets it.
			ShouldDisposeObservedList = true;
		}

		public SortedReadOnlyBindableCollection(IObservableEnumerable<TSource> collection, BaseSortConfig<TSource> sortMode)
			: this(new SyncronizedReadOnlyBindableCollection<TSource>(collection), sortMode)
		{
			ShouldDisposeObservedList = true;
		}

		public SortedReadOnlyBindableCollection(IBindableCollection<TSource> collection, BaseSortConfig<TSource> sortMode)
			: base(collection, sortMode)
		{
		}

		#endregion Constructors
		#region Methods (2)

		protected override void OnCollectionChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Execute.OnUIThread(() => base.OnCollectionChanged(e));
		}

		protected override void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Property notices, like collection notices, are dispatched through Execute.OnUIThread
			// before the base raises them.
			Execute.OnUIThread(() => base.OnPropertyChanged(e));
		}

		#endregion Methods
	}
}

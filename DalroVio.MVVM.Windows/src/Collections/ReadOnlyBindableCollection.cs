/*
 * Offers a read-only list whose Refresh runs on the UI thread. It is built over a
 * SyncronizedReadOnlyBindableCollection wrapper for plain observable sources, or directly over an
 * existing IBindableList. Extension methods give each source kind a short way to reach the
 * matching constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DalroVio.Collections.ObjectModel;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// A Caliburn.Micro specialized version of <see cref="ReadOnlyObservableCollection{T}"/>.<br />
	/// Gets are faster than CaliburnBindableCollection, has indexof and contains (it's a version of ObservableCollection<T> after all)<br /> 
	/// and supports all of CaliburnBindableCollection features: refresh, notifyofpropertychange
	/// </summary>
	public class ReadOnlyBindableCollection<T> : SimpleReadOnlyObservableCollection<T>, IBindableList<T>, IReadOnlyBindableList<T>
	{
		/// <summary>
		/// Enumerates its Items through BindableEnumerator, so every step of a foreach is
		/// dispatched to the UI thread.
		/// </summary>
		private class CaliburnBindableCollectionWrapper : SimpleReadOnlyObservableCollection<T>
		{
			public CaliburnBindableCollectionWrapper(ObservableCollection<T> collection) : base(collection) { }

			public override IEnumerator<T> GetEnumerator()
			{
				return new BindableEnumerator<T>(Items);
			}
		}

        public ReadOnlyBindableCollection(ObservableCollection<T> collection)
			: base(new SyncronizedReadOnlyBindableCollection<T>(collection))
		{
			// The three wrapping constructors set this flag for the wrapper they create; the
			// IBindableList constructor takes the caller's list as it is and leaves the flag
			// unset.
			ShouldDisposeObservedList = true;
        }

        public ReadOnlyBindableCollection(IObservableCollection<T> collection)
			: base(new SyncronizedReadOnlyBindableCollection<T>(collection))
		{
			ShouldDisposeObservedList = true;
        }

        public ReadOnlyBindableCollection(IReadOnlyObservableCollection<T> collection)
			: base(new SyncronizedReadOnlyBindableCollection<T>(collection))
		{
			ShouldDisposeObservedList = true;
        }

		public ReadOnlyBindableCollection(IBindableList<T> collection)
			: base(collection)
		{
		}

		public override void Refresh()
		{
			// base.Refresh is run through Execute.OnUIThread, so the base refresh happens on the
			// UI thread whichever thread calls this.
			Caliburn.Micro.Execute.OnUIThread(() => base.Refresh());
		}
	}

	/// <summary>
	/// Each method only forwards its source to a ReadOnlyBindableCollection constructor, chosen by
	/// the argument's static type.
	/// </summary>
	public static class IObservableListExtensions
	{
        public static ReadOnlyBindableCollection<T> AsBindable<T>(this IReadOnlyObservableCollection<T> list)
		{
			return new ReadOnlyBindableCollection<T>(list);
		}

        public static ReadOnlyBindableCollection<T> AsReadOnly<T>(this IBindableCollection<T> list)
		{
			return new ReadOnlyBindableCollection<T>(list);
		}

        public static ReadOnlyBindableCollection<T> AsReadOnly<T>(this Caliburn.Micro.BindableCollection<T> list)
		{
			return new ReadOnlyBindableCollection<T>(list);
		}

        public static ReadOnlyBindableCollection<T> AsReadOnlyBindable<T>(this IObservableCollection<T> list)
		{
			return new ReadOnlyBindableCollection<T>(list);
		}

        public static ReadOnlyBindableCollection<T> AsReadOnlyBindable<T>(this ObservableCollection<T> list)
		{
			return new ReadOnlyBindableCollection<T>(list);
		}
	}
}

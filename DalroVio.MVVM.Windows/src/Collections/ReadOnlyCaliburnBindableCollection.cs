using System.Collections.Generic;
using System.Windows;
using Caliburn.Micro;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// A Caliburn.Micro specialized version of <see cref="ReadOnlyObservableCollection{T}"/>.<br />
	/// Gets are faster than CaliburnBindableCollection, has indexof and contains (it's a version of ObservableCollection<T> after all)<br /> 
	/// and supports all of CaliburnBindableCollection features: refresh, notifyofpropertychange
	/// </summary>
	[System.Serializable()]
	public class ReadOnlyCaliburnBindableCollection<T> : DalroVio.Collections.ObjectModel.SimpleReadOnlyObservableCollection<T>, IObservableCollection<T>
	{
		public ReadOnlyCaliburnBindableCollection(BindableCollection<T> collection) : base(collection) { }

		#region IObservableCollection<T> Members

		/// <summary>
		/// Read-only view over a Caliburn BindableCollection; every Caliburn member is forwarded to
		/// the wrapped collection.
		/// </summary>
		void IObservableCollection<T>.AddRange(IEnumerable<T> items)
		{
			throw new System.NotSupportedException("The collection is read-only");
		}

		/// <summary>
		/// Gets or sets a value indicating whether change notification is enabled. Setter is forbidden for read-only implementations.
		/// </summary>
		public bool IsNotifying
		{
			// The double cast assumes Items is a BindableCollection; any other backing list makes
			// this throw InvalidCastException.
			get { return ((BindableCollection<T>)(object)Items).IsNotifying; }
		}

		bool INotifyPropertyChangedEx.IsNotifying
		{
			get { return ((BindableCollection<T>)(object)Items).IsNotifying; }
			// Turning notices off through the view would silence the wrapped collection, so the
			// setter is refused.
			set { throw new System.NotSupportedException("The collection is a read-only wrapper and cannot modify a the IsNotifying property"); }
		}

		/// <summary>
		/// Notifies PropertyChanged listeners of the supplied property.
		/// </summary>
		/// <param name="propertyName">The name of the property that changed.</param>
		public void NotifyOfPropertyChange(string propertyName)
		{
			((BindableCollection<T>)(object)Items).NotifyOfPropertyChange(propertyName);
		}

		/// <summary>
		/// Refreshes the contents of this collection.
		/// </summary>
		public void Refresh()
		{
			((BindableCollection<T>)(object)Items).Refresh();
		}

		/// <summary>
		/// Not supported: the collection is read-only.
		/// </summary>
		/// <param name="items">The items.</param>
		void IObservableCollection<T>.RemoveRange(IEnumerable<T> items)
		{
			// Removal is refused because the view must never change the wrapped collection.
			throw new System.NotSupportedException("The collection is read-only");
		}

		#endregion
	}

	public static class BindableCollectionExtensions
	{
		public static ReadOnlyCaliburnBindableCollection<T> AsReadOnly<T>(this BindableCollection<T> collection)
		{
			// The view is a live wrapper, not a copy, so changes to the source still show through
			// it.
			return new ReadOnlyCaliburnBindableCollection<T>(collection);
		}
	}
}

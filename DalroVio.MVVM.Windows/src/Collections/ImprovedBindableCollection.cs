using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using Caliburn.Micro;
using System.ComponentModel;

namespace DalroVio.MVVM.Windows.Collections
{
	/// <summary>
	/// An ovveride of <see cref="Caliburn.Micro.BindableCollection{T}"/> that tries to improve it.
	/// </summary>
    public class ImprovedBindableCollection<T> : BindableCollection<T>
	{
		#region ObservableCollection<T> Members

		public override void AddRange(IEnumerable<T> items)
		{
			// Notices are turned off during the loop so that one Reset notice is raised
			// instead of one per item.
			Execute.OnUIThread(() =>
			{
				var wasNotifying = IsNotifying;
				IsNotifying = false;
				var index = Count;
				// items is enumerated once, here.
				foreach ( var item in items )
				{
					InsertItemBase(index, item);
					++index;
				}
				IsNotifying = wasNotifying;
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				// An empty property name tells listeners that every property, Count included, may
				// have changed.
				this.OnPropertyChanged(new PropertyChangedEventArgs(String.Empty));
			});
		}

		public override void RemoveRange(IEnumerable<T> items)
		{
			Execute.OnUIThread(() =>
			{
				var wasNotifying = IsNotifying;
				IsNotifying = false;
				foreach ( var item in items )
				{
					// Each item is looked up by IndexOf, so for duplicates only the first match is
					// removed each pass.
					var index = IndexOf(item);
					if ( index >= 0 )
						RemoveItemBase(index);
				}

				IsNotifying = wasNotifying;
				this.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				this.OnPropertyChanged(new PropertyChangedEventArgs(String.Empty));
			});
		}

		#endregion
	}
}

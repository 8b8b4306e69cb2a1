/*
 * Replaces the whole contents of a Caliburn.Micro BindableCollection of BaseComponentWrapper
 * items. Notifications are switched off during the change, so bound views get one refresh at the
 * end instead of one event per removed or added item.
 */
using DalroVio.Audio.Entities.Wrappers;
using DalroVio.Extensions;

namespace DalroVio.Audio.Common.Windows.Extensions
{
	public static class BaseComponentWrapperExtensions
	{
		public static void Initialize<T>(this Caliburn.Micro.BindableCollection<T> collection, IEnumerable<T> items) where T : BaseComponentWrapper
		{
			collection.IsNotifying = false;
			collection.DisposeAllThenClear();
			collection.AddRange(items);
			collection.IsNotifying = true;
			collection.Refresh();
		}

		public static void Initialize<T>(this Caliburn.Micro.BindableCollection<T> collection, T item) where T : BaseComponentWrapper
		{
			collection.IsNotifying = false;
			collection.DisposeAllThenClear();
			collection.Add(item);
			collection.IsNotifying = true;
			collection.Refresh();
		}

		/// <summary>
		/// The delegate is called once, right away, and its result goes through the enumerable
		/// overload.
		/// </summary>
		public static void Initialize<T>(this Caliburn.Micro.BindableCollection<T> collection, Func<IEnumerable<T>> getItems) where T : BaseComponentWrapper
		{
			collection.Initialize(getItems());
		}

	}
}

/*
 * Multi-binding converter that turns a filter string and a room into a visibility. A blank filter
 * shows everything. Otherwise the room is visible when its own name, or the name of any room
 * nested at any depth below it, contains the trimmed filter, ignoring case. The recursive search
 * is public, so it can be called outside bindings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Windows.Rooms;

namespace Armonia.Workspace.Converters
{
	public class BreadcrumbFilterToRoomVisibilityMultiConverter : IMultiValueConverter
	{
		private static class Instancer
		{
			internal readonly static BreadcrumbFilterToRoomVisibilityMultiConverter _Instance = new BreadcrumbFilterToRoomVisibilityMultiConverter();
		}

		public static BreadcrumbFilterToRoomVisibilityMultiConverter Default {
			get { return Instancer._Instance; }
		}


		private BreadcrumbFilterToRoomVisibilityMultiConverter() { }


		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			if (values == null || values.Length != 2) {
				return Binding.DoNothing;
			}

			string text;
			try {
				// This is a hard cast, so a non-string value ends the update with DoNothing
				// instead of counting as no filter; a null value casts fine and shows the room.
				text = (string)values[0];
			} catch {
				return Binding.DoNothing;
			}

			var room = values[1] as BaseRoom;
			if (string.IsNullOrWhiteSpace(text)) {
				return Visibility.Visible;
			}

			if (room == null) {
				return Binding.DoNothing;
			}

			return ContainsItemFiltered(room, text.Trim()) ? Visibility.Visible : Visibility.Collapsed;
		}

		public static bool ContainsItemFiltered(BaseRoom container, string filter) {
			if (container == null)
				return false;
			if (string.IsNullOrEmpty(filter))
				return true;
			if (container.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
				return true;

			// Only child items that are rooms are searched, and each one is descended into
			// recursively.
			var items = container.GetItems().OfType<BaseRoom>();

			foreach (var item in items) {
				if (item.Name.IndexOf(filter, StringComparison.InvariantCultureIgnoreCase) != -1)
					return true;

				if (ContainsItemFiltered(item, filter))
					return true;
			}

			return false;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}

/*
 * Multi-binding converter that shows an element when the text filter in values[0] is blank, or
 * when some entity in values[1] has a Name containing that filter, ignoring case. One shared
 * instance is exposed through Default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DalroVio.Entities;

namespace Armonia.Workspace.Converters
{
	public class AmpliChannelFilterToVisibilityMultiConverter : IMultiValueConverter
	{
		private static class Instancer
		{
			internal readonly static AmpliChannelFilterToVisibilityMultiConverter _Instance = new AmpliChannelFilterToVisibilityMultiConverter();
		}

		public static AmpliChannelFilterToVisibilityMultiConverter Default {
			get { return Instancer._Instance; }
		}


		private AmpliChannelFilterToVisibilityMultiConverter() { }


		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) {
			if (values == null || values.Length < 2) {
				return Binding.DoNothing;
			}

			var filter = values[0] as string;
			if (string.IsNullOrWhiteSpace(filter)) {
				return Visibility.Visible;
			}

			var entities = values[1] as IEnumerable<IEntity>;
			if (entities == null) {
				return Binding.DoNothing;
			}

			// Both sides are lowered, so a filter of "ch" matches an entity named "Input CH" and
			// the result is Visible.
			return entities.Any(a => a.Name.ToLowerInvariant().Contains(filter.ToLowerInvariant())) ? Visibility.Visible : Visibility.Collapsed;
		}


		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) {
			throw new NotSupportedException();
		}
	}
}

/*
 * Shows a band option only when its Bands name fits the chosen signal type, matching the lowercase
 * enum name against the prefix pink, sine or warble.
 */
using Armonia.Workspace.ViewModels.RubberBand.Tune;
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace Armonia.Workspace.Views.Converters
{
	public class BandEnumToVisibility : IMultiValueConverter
	{
		#region IMultiValueConverter

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Fewer than two values leave the target unchanged.
			if (values == null || values.Count() < 2)
				return Binding.DoNothing;

			object v1 = values[0];
			object v2 = values[1];

			// Null or mistyped inputs fall back to each enum's zero value, so the switch can still
			// return a visibility for them.
			var signalType = (v1 as SignalType?)
				.GetValueOrDefault();

			var bandType = (v2 as Bands?)
				.GetValueOrDefault();

			switch (signalType)
			{
				case SignalType.PinkNoise:
					// For example, a Bands member whose name begins with "Pink", in any letter
					// case, is visible only while PinkNoise is selected.
					return bandType.ToString().ToLower().StartsWith("pink") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				case SignalType.Sine:
					return bandType.ToString().ToLower().StartsWith("sine") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				case SignalType.Warble:
					return bandType.ToString().ToLower().StartsWith("warble") ? System.Windows.Visibility.Visible : System.Windows.Visibility.Collapsed;
				// Any other signal type leaves the current visibility untouched.
				default:
					return Binding.DoNothing;
			}
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) 
			=> throw new NotImplementedException();

		#endregion
	}
}

using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Armonia.Workspace.Views.Converters
{
	/// <summary>
	/// Gives the weights a font family offers (its typefaces' weights, lightest first), as a list of
	/// <see cref="FontWeight"/>; a family that lists none offers the normal weight.
	/// </summary>
	public class FontFamilyToFontWeightConverter : IValueConverter
	{
		public static readonly FontFamilyToFontWeightConverter Default = new FontFamilyToFontWeightConverter();

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (!(value is FontFamily fontFamily))
				return null;

			var weights = fontFamily.FamilyTypefaces
				.Select(x => x.Weight)
				.Distinct()
				.OrderBy(x => x.ToOpenTypeWeight())
				.ToList();
			if (weights.Count == 0)
				weights.Add(FontWeights.Normal);
			return weights;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
			=> throw new NotSupportedException();
	}
}

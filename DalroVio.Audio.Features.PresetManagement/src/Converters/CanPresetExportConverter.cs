/*
 * Decides whether presets can be exported. It binds the same two values as the delete check, but
 * the answer comes from the owner alone.
 */
namespace DalroVio.Audio.Features.PresetManagement.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using DalroVio.Audio.Entities.Presets;
	using DalroVio.Extensions;

	public class CanPresetExportConverter
		: IMultiValueConverter
	{
		#region Fields

		public static CanPresetExportConverter Default => Instancer._Instance;

		#endregion

		#region Nested Types

		private static class Instancer
		{
			#region Fields

			internal static readonly CanPresetExportConverter _Instance = new CanPresetExportConverter();

			#endregion
		}

		#endregion

		#region Methods

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// The entry is only checked for convertibility and then thrown away. A null entry that
			// converts still lets the owner decide.
			if (values != null && values.Length == 2 &&
				values[0].TryConvertTo(out PresetEntry _) &&
				values[1].TryConvertTo(out IPresetManageable presetManageable))
			{
				return presetManageable.CanPresetExport();
			}

			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Cannot convert back a PresetEntry+Int value to a boolean");
		}

		#endregion
	}
}

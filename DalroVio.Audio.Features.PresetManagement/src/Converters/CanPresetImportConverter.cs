/*
 * Asks the preset owner whether a given entry can be imported. The owner is identified by the
 * entry's module id and its slot. A missing entry, an unconvertible value or a count other than
 * two leaves the target untouched.
 */
namespace DalroVio.Audio.Features.PresetManagement.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using DalroVio.Audio.Entities.Presets;
	using DalroVio.Extensions;

	public class CanPresetImportConverter
		: IMultiValueConverter
	{
		#region Fields

		public static CanPresetImportConverter Default => Instancer._Instance;

		#endregion

		#region Nested Types

		private static class Instancer
		{
			#region Fields

			internal static readonly CanPresetImportConverter _Instance = new CanPresetImportConverter();

			#endregion
		}

		#endregion

		#region Methods

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Unlike the export check, a null entry stops here.
			if (values != null && values.Length == 2 &&
				values[0].TryConvertTo(out PresetEntry newValue) && newValue != null &&
				values[1].TryConvertTo(out IPresetManageable manageableObject))
			{
				// The owner must also implement ISupportPresetImport; otherwise this explicit cast
				// throws InvalidCastException.
				var presetManageable = ((ISupportPresetImport)manageableObject);
				// Index is one-based here while the owner expects a zero-based slot, so entry 1
				// maps to slot 0.
				return presetManageable.CanPresetImport((int)newValue.ModuleId, newValue.Index - 1);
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

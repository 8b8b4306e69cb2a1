/*
 * Works out a boolean that is true only when a preset is not locked and a caller-supplied flag
 * allows it. A single bound value is passed through as the flag alone.
 */
namespace DalroVio.Audio.Features.PresetManagement.Converters
{
	using System;
	using System.Globalization;
	using System.Windows;
	using System.Windows.Data;
	using DalroVio.Audio.Entities.Presets;
	using DalroVio.Extensions;

	public class LockedPresetsToNotBooleanConverter
		: IMultiValueConverter
	{
		#region Fields

		public static LockedPresetsToNotBooleanConverter Default => Instancer._Instance;

		#endregion

		#region Nested Types

		private static class Instancer
		{
			#region Fields

			internal static readonly LockedPresetsToNotBooleanConverter _Instance = new LockedPresetsToNotBooleanConverter();

			#endregion
		}

		#endregion

		#region Methods

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// With a single binding, the value is passed through as a bool and must not be null; an
			// unresolved binding leaves the target untouched.
			if (values != null && values.Length == 1 && !Equals(values[0], DependencyProperty.UnsetValue))
			{
				// If the one value is UnsetValue, the three-value check below fails too, so
				// DoNothing is returned.
				return (bool)values[0];
			}

			// The three values are the entry, the preset owner and a bool flag; values[2] must be
			// a bool, or the cast throws.
			if (values != null && values.Length == 3 &&
				values[0].TryConvertTo(out PresetEntry newValue) &&
				values[1].TryConvertTo(out IPresetManageable presetManageable))
			{
				if (newValue is null)
				{
					return Binding.DoNothing;
				}

				// The slot is converted to zero-based, as in the import check. Example: ModuleId 2
				// and Index 3 ask PresetIsLocked(2, 2). If that slot is not locked and the flag is
				// true, the result is true.
				var presetIsLocked = presetManageable
					.PresetIsLocked((int)newValue.ModuleId,
						newValue.Index - 1);
				return (!presetIsLocked && (bool)values[2]);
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

/*
 * Decides whether a preset can be deleted, from two bound values: a preset entry and the object
 * that owns the presets. If either value fails to convert, or the count is not two, the target is
 * left unchanged.
 */
namespace DalroVio.Audio.Features.PresetManagement.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using DalroVio.Audio.Entities.Presets;
	using DalroVio.Extensions;

	public class CanPresetDeleteConverter
		: IMultiValueConverter
	{
		#region Fields

		public static CanPresetDeleteConverter Default => Instancer._Instance;

		#endregion

		#region Nested Types

		private static class Instancer
		{
			#region Fields

			internal static readonly CanPresetDeleteConverter _Instance = new CanPresetDeleteConverter();

			#endregion
		}

		#endregion

		#region Methods

		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// The values array may be null; that case falls through to DoNothing.
			if (values != null && values.Length == 2 &&
				values[0].TryConvertTo(out PresetEntry presetEntry) &&
				values[1].TryConvertTo(out IPresetManageable presetManageable))
			{
				// A non-null entry decides through its own IsEditable flag, and the owner is not
				// asked. With a null entry, the owner's CanPresetDelete gives the answer.
				return presetEntry is not null ? presetEntry.IsEditable : presetManageable.CanPresetDelete();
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

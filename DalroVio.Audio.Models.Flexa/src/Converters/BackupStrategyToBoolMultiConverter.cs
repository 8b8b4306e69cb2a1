using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
	/// <summary>
	/// Converter dedicated to Backup enable button.
	/// <para>converter for|converts</para>
	/// <para>IAudioModule's BackupEnabled  and BackupStrategy to boolean </para> 
	/// </summary>
	internal class BackupStrategyToBoolMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Shared single instance for bindings; the constructor is private, so this is the only way
		/// to get one.
		/// </summary>
		public static BackupStrategyToBoolMultiConverter Default
		{
			get { return Instancer._Instance; }
		}

		private BackupStrategyToBoolMultiConverter()
		{
		}

		/// <summary>
		/// Nested holder: the instance is created the first time Default is read, and creation is
		/// thread-safe through static field initialization.
		/// </summary>
		static class Instancer
		{
			internal static readonly BackupStrategyToBoolMultiConverter _Instance = new BackupStrategyToBoolMultiConverter();
		}

		/// <summary>
		/// Expects two values, BackupEnabled and BackupStrategy
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Anything other than exactly two values leaves the target unchanged instead of
			// forcing a state.
			if (values == null || values.Length != 2)
			{
				return Binding.DoNothing;
			}

			// The "as" casts yield null for a value of the wrong type or for
			// DependencyProperty.UnsetValue, which is then caught by the check below.
			bool? backupEnabled = values[0] as bool?;

			int? strategy = values[1] as int?;

			// Until both inputs are available, the binding keeps its current value.
			if (!backupEnabled.HasValue || !strategy.HasValue)
			{
				return Binding.DoNothing;
			}

			//Expression applied
			return !backupEnabled.Value || (strategy.Value == 0);

		}

		/// <summary>
		/// One-way only: one boolean cannot be split back into an enabled flag and a strategy.
		/// </summary>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
		}
	}
}

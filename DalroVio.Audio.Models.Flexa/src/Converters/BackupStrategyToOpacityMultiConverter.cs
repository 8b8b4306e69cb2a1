using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Converters
{
	/// <summary>
	/// Converter dedicated for Backup feature when the Always Backup option is selected.
	/// <para>converter for|converts</para>
	/// <para>IAudioModule's BackupEnabled  and BackupStrategy to double for opacity </para> 
	/// </summary>
	internal class BackupStrategyToOpacityMultiConverter : IMultiValueConverter
	{
		/// <summary>
		/// Shared single instance, created lazily by the nested holder below.
		/// </summary>
		public static BackupStrategyToOpacityMultiConverter Default
		{
			get { return Instancer._Instance; }
		}

		private BackupStrategyToOpacityMultiConverter()
		{
		}

		static class Instancer
		{
			internal static readonly BackupStrategyToOpacityMultiConverter _Instance = new BackupStrategyToOpacityMultiConverter();
		}

		/// <summary>
		/// Expects two values, BackupEnabled and BackupStrategy
		/// </summary>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// Direct casts throw when a value is missing or of another type; the catch turns that
			// case into DoNothing.
			if (values != null && values.Length == 2)
			{
				try
				{
					bool backupEnabled = (bool)values[0];

					int strategy = (int)values[1];

					// Full opacity (1.0) when backup is off or the strategy is 0; otherwise dimmed
					// to 0.5. This follows the same condition as
					// BackupStrategyToBoolMultiConverter.
					return !backupEnabled || (strategy == 0) ? 1.0 : 0.5;
				}
				catch (Exception)
				{ }
			}

			return Binding.DoNothing;
		}

		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
		}
	}
}

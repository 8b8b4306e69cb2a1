/*
 * Multi-binding converter that dims an element to half opacity when it is controlled by backup and
 * its amplifier status is non-zero, through one shared instance exposed as Default.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Models.Flexa.Views.Converters
{
    internal class BackupStrategyToOpacityMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            internal static readonly BackupStrategyToOpacityMultiConverter _Instance = new BackupStrategyToOpacityMultiConverter();
        }
        public static BackupStrategyToOpacityMultiConverter Default => Instancer._Instance;

        private BackupStrategyToOpacityMultiConverter()
        { }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects exactly two values, the backup flag first and the status as an int second;
            // any other count returns Binding.DoNothing.
            if (values != null && values.Length == 2)
            {
                // A value of the wrong type, such as an unresolved binding, fails its cast and
                // lands in the catch, which leaves the target unchanged.
                try
                {
                    bool controlledByBackup = (bool)values[0];
                    int amplifierStatus = (int)values[1];

                    // For example (true, 3) gives 0.5, while (true, 0) or (false, 3) gives 1.0.
                    return controlledByBackup && amplifierStatus != 0 ? 0.5 : 1.0;
                }
                catch(Exception e)
                {
                    return Binding.DoNothing;
                }
            }

            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Unable to convert back the result of the boolean operation to the operation inputs");
        }
    }
}

using System;
using System.Linq;
using DalroVio.Audio.Windows.ViewModels;
using DalroVio.Controls;
using System.Windows;
using System.Windows.Data;
using DalroVio.Audio.Common.ViewModels;
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Interfaces;
using DalroVio.Audio.Models.Flexa.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// A converter that returns a string depicting the channel(s) routed from a source.
    /// </summary>
    [ValueConversion(typeof(BackupStrategyPriorityViewModel), typeof(string))]
    public class SourceToChannelsConverter : IValueConverter
    {
        #region "Singleton"

        /// <summary>
        /// Gets the instance of the converter.
        /// </summary>
        public static SourceToChannelsConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }
        #region "Instancer"
        static class Instancer
        {
            /// <summary>
            /// One shared instance is enough because the converter keeps no state between calls.
            /// </summary>
            internal static readonly SourceToChannelsConverter _Instance = new SourceToChannelsConverter();
        }
        #endregion
        #endregion

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">
        /// An instance of <see cref="BackupStrategyPriorityViewModel"/> that provides a valid source to
        /// determine the description.
        /// </param>
        /// <param name="targetType">Ignored.</param>
        /// <param name="parameter">Ignored.</param>
        /// <param name="culture">Ignored.</param>
        /// <returns>
        /// The descriptor of the source, or DoNothing if the description cannot be determined.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                if (value is BackupStrategyPriorityViewModel)
                {
                    var currentBackup = (BackupStrategyPriorityViewModel)value;
                    // When the source model provides a root description, the text combines that
                    // root with a number. Otherwise the source's own description is used.
                    if (currentBackup.Source.Model is IProvideRootDescription)
                    {
                        var m = (IProvideRootDescription)(currentBackup.Source.Model);
                        // The number is the user-facing index of the input line plus the model's
                        // offset. For example, with a root of "Dante", index 3 and offset 0, the
                        // result is "Dante 3".
                        return m.RootDescription + @" " + (currentBackup.SourceInputLine.GlobalIndexForUser + m.DescriptionOffset);
                    }
                    else
                    {
                        return currentBackup.Source.Description;
                    }
                }
            }
            // If the value is null or of another type, DoNothing is returned so the displayed text
            // stays as it was.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

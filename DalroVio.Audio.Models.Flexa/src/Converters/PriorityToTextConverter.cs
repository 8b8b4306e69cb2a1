using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.Localization;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// Converter that takes an integer and returns the corresponding ordinal number
    /// </summary>
    [ValueConversion(typeof(int), typeof(string))]
    public class PriorityToTextConverter : IValueConverter
    {
        #region Singleton

        public static PriorityToTextConverter Default => Instancer._Instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="PriorityToTextConverter"/> class. 
        /// This constructor is private because this class implements a Singleton pattern.
        /// </summary>
        private PriorityToTextConverter()
        {
        }

        private static class Instancer
        {
            internal static readonly PriorityToTextConverter _Instance = new PriorityToTextConverter();
        }

        #endregion

        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int? priority = value as int?;
            // The priority is zero-based while the ordinal is one-based, so priority 0 shows as
            // the first ordinal.
            if (priority != null)
                return LocalizationManager.GetResource<string>(TextKeys.Instance.GetOrdinalNumberKey((int)priority + 1, true));
            // Non-int input leaves the target unchanged.
            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

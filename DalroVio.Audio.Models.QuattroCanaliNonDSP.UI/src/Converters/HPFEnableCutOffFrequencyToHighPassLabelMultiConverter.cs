using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common.QuattroCanaliNonDSP;

namespace DalroVio.Audio.Models.QuattroCanaliNonDSP.UI.Converters
{
    /// <summary>
    /// Конвертер  множественного значения., преобразует из IList логическое значение
    /// в текстовую метку.
    /// </summary>
    public class HPFEnableCutOffFrequencyToHighPassLabelMultiConverter : IMultiValueConverter
    {
        /// <summary>  Gets the default.</summary>
        ///
        /// <value> The default.</value>
        public static HPFEnableCutOffFrequencyToHighPassLabelMultiConverter Default =>
            Instancer._Instance;

        // Inherited via IMultiValueConverter
        /// <summary>  Convert values into label.</summary>
        ///
        /// <exception cref="Exception"> Thrown when an exception error condition occurs.</exception>
        ///
        /// <param name="values">        The values.</param>
        /// <param name="targetType">    Type of the target.</param>
        /// <param name="parameter">     The parameter.</param>
        /// <param name="culture">       The culture.</param>
        ///
        /// <returns>  An object.</returns>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Simple value converters don't support multi-values
            // out of the box, the multiple source values are wrapped and sent as a list.
            // It is expected that the array contains only two values, in this order:
            // 1. Enable status (bool),
            // 2. Frequency level enum value.
            if (values == null || values.Length != 2)
                return Binding.DoNothing;

            // If values[0] is DependencyProperty.UnsetValue, its ToString text does not parse as a
            // bool, so the binding is skipped. If values[0] is null, ToString throws before
            // TryParse runs.
            try
            {
                //Parse the enable status value to bool
                if (!bool.TryParse(values[0].ToString(), out bool isEnabled))
                    return Binding.DoNothing;

                //Get the frequency from the incoming values.
                var frequencyLevel = (CutOffFrequency)values[1];

                //If is not enabled return OFF text value.
                if (!isEnabled)
                    return "OFF";

                //Get the correct text label based on the frequency value.

                switch (frequencyLevel)
                {
                    // Only these two frequencies get a label of their own.
                    case CutOffFrequency.Freq35Hz:
                        return "35Hz";

                    case CutOffFrequency.Freq70Hz:
                        return "70Hz";

                    // Off and any enum value not listed show the same "OFF" as a disabled filter,
                    // so the label cannot tell a disabled filter from the Off setting.
                    case CutOffFrequency.Off:
                    default:
                        return "OFF";
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        // Inherited via IMultiValueConverter
        /// <summary>  Convert instance back to label.</summary>
        ///
        /// <exception cref="NotSupportedException"> Thrown when a Not Supported error condition occurs.</exception>
        ///
        /// <param name="value">       The value.</param>
        /// <param name="targetTypes"> The target types.</param>
        /// <param name="parameter">   The parameter.</param>
        /// <param name="culture">     The culture.</param>
        ///
        /// <returns>  An object[].</returns>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // The label is display-only, so the binding must be one-way.
            throw new NotSupportedException();
        }

        /// <summary>  An Instancer.</summary>
        ///
        /// <remarks>
        /// This class is required so the converter can be instanciated thread-safely through
        /// reference directly from XAML.
        /// </remarks>
        private static class Instancer
        {
            /// <summary>
            /// The CLR runs the type initializer once, so every XAML reference shares this single
            /// instance.
            /// </summary>
            internal static readonly HPFEnableCutOffFrequencyToHighPassLabelMultiConverter _Instance =
                new HPFEnableCutOffFrequencyToHighPassLabelMultiConverter();
        }
    }
}

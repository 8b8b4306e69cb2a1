using DalroVio.Events.Logging;
using DalroVio.Events.Models;
using DalroVio.Events.Enums;
using Armonia.Common.Events.Localization;
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Enums;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    /// <summary>
    /// Represents an <see cref="IValueConverter"/> usable to convert an input <see cref="ActivatedEventData"/> object in
    /// a <see cref="String"/> key useful for retrieving localized parameters
    /// </summary>
    [ValueConversion(typeof(ActivatedEventData), typeof(String))]
    public class ActivatedEventDataToKeyConverter : IValueConverter
    {
        /// <summary>
        /// Shared instance, created lazily on first access through the nested holder class.
        /// </summary>
        public static ActivatedEventDataToKeyConverter Default
        {
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Holds the single instance of the <see cref="ActivatedEventDataToKeyConverter"/> class
        /// </summary>
        private static class Instancer
        {
            internal static readonly ActivatedEventDataToKeyConverter _Instance = new ActivatedEventDataToKeyConverter();
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ActivatedEventData data = value as ActivatedEventData;
            // A parameter that is not a string, or is empty, adds no suffix and no trailing
            // underscore.
            string suffix = parameter as string;
            // Key is the extracted event key, then Active or Normal from the evaluation, then an
            // optional suffix, e.g. key "Temp", active, suffix "Title" gives "Temp_Active_Title".
            if (data != null)
                return LocalizationRegister.Events.ExtractKey(data.Definition.EventId) + "_" +
                       (data.Evaluation.IsActive ? EventState.Active : EventState.Normal).ToString() +
                       (String.IsNullOrEmpty(suffix) ? string.Empty : "_" + suffix);
            // Non-event values leave the target unchanged rather than setting an empty key.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Keys cannot be mapped back to event data, so this converter is one-way only.
            throw new NotSupportedException("Unable to convert back a " + typeof(String).Name + " to a " +
                                            typeof(ActivatedEventData).Name + " object");
        }
    }

    /// <summary>
    /// Converter that adjusts graphical values according to the related parameter.
    /// </summary>
    /// <seealso cref="IValueConverter" />
    /// <seealso cref="IMultiValueConverter" />
    public class AdjustGraphicValuesFromParameterConverter : IValueConverter, IMultiValueConverter
    {
        /// <summary>
        /// Defines a default instance of the <see cref="AdjustGraphicValuesFromParameterConverter"/> type
        /// </summary>
        public static AdjustGraphicValuesFromParameterConverter Default
        {
            get { return Instancer._Instance; }
        }

        #region Instancer

        /// <summary>
        /// Holds the single instance of the <see cref="AdjustGraphicValuesFromParameterConverter"/> class
        /// </summary>
        private static class Instancer
        {
            internal static readonly AdjustGraphicValuesFromParameterConverter _Instance =
                new AdjustGraphicValuesFromParameterConverter();
        }

        #endregion

        #region IValueConverter methods

        /// <summary>
        /// Method that converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a parameter that is not a Parameter leaves the target untouched
            // instead of writing a value.
            if ((value == null) || !(parameter is Parameter))
                return Binding.DoNothing;

            // Get the parameter that needs to be converted
            Parameter parameterRelated = (Parameter)parameter;

            if (parameterRelated == Parameter.Headroom)
            {
                double doubleResult;

                // The value is parsed from its invariant-culture text, so strings and any numeric
                // type are accepted; "3.5" parses, while "3,5" does not parse as three and a half.
                if (Double.TryParse(System.Convert.ToString(value, CultureInfo.InvariantCulture),
                    NumberStyles.Any,
                    CultureInfo.InvariantCulture, out doubleResult))
                {
                    // Headroom is shown with its sign flipped and rounded to two decimals, e.g.
                    // 3.456 becomes -3.46.
                    return Math.Round(-1.0 * doubleResult, 2);
                }
                else
                {
                    // Values that do not parse are passed through unchanged rather than blocking
                    // the binding.
                    return value;
                }
            }
            else
            {
                // Other parameters are rounded only when the value is boxed as a double; ints,
                // floats and strings pass through unrounded.
                double? doubleResult = value as double?;


                if (!doubleResult.HasValue)
                {
                    return value;
                }

                // Rounds to two decimals using the default midpoint rule, so 2.345 and 2.355 may
                // not round the way decimal text suggests.
                return Math.Round(doubleResult.Value, 2);
            }
        }

        /// <summary>
        /// Method that converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((value == null) || !(parameter is Parameter))
                return Binding.DoNothing;

            // Get the parameter that needs to be converted
            Parameter parameterRelated = (Parameter)parameter;

            if (parameterRelated == Parameter.Headroom)
            {
                double doubleResult;

                if (Double.TryParse(System.Convert.ToString(value, culture),
                    NumberStyles.Any,
                    culture, out doubleResult))
                {
                    // Only the sign is flipped back, so the rounding applied in Convert is not
                    // undone; -3.46 returns as 3.46, not 3.456.
                    return -1.0 * doubleResult;
                }
                else
                {
                    return value;
                }
            }
            else
            {
                // Non-headroom values go back unchanged because Convert only rounded them.
                return value;
            }
        }

        #endregion

        #region IMultiValueConverter methods

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it
        /// propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">
        /// The array of values that the source bindings in the <see cref="MultiBinding" /> produces. The value
        /// <see cref="System.Windows.DependencyProperty.UnsetValue" /> indicates that the
        /// source binding has no value to provide for conversion.
        /// </param>
        /// <param name="targetType">
        /// The type of the binding target property.
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of
        /// "<see cref="T:System.Windows.DependencyProperty" />.<see cref="F:System.Windows.DependencyProperty.UnsetValue" />"
        /// indicates that the converter did not produce a
        /// value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> if it is available,
        /// or else will use the default value.A return value of "<see cref="T:System.Windows.Data.Binding" />.
        /// <see cref="F:System.Windows.Data.Binding.DoNothing" />" indicates that the binding does not transfer the value
        /// or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue" /> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length >= 2)
            {
                // The second bound value acts as the Parameter, which lets the parameter itself
                // come from a binding; any values beyond the second are ignored.
                return Convert(values[0], targetType, values[1], culture);
            }
            else
            {
                // With fewer than two values there is no parameter, so the target keeps its
                // current value.
                return Binding.DoNothing;
            }
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">
        /// The array of types to convert to. The array length indicates the number and types of values that are
        /// suggested for the method to return.
        /// </param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // Multi-binding conversion back is not supported because the parameter cannot be
            // rebuilt from the target value.
            throw new NotSupportedException();
        }

        #endregion
    }
}

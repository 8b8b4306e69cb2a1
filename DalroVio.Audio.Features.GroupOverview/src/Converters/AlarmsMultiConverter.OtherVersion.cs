using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Common;
using DalroVio.Audio.Models.DSP4;
using DalroVio.Entities;

namespace DalroVio.Audio.Features.GroupOverview.Converters
{
    /// <summary>
    /// Defines methods that convert the values of multiple objects to and from a single custom value, used in data binding.
    /// </summary>
    public class AlarmsMultiConverter : IMultiValueConverter
    {
        private static class Instancer
        {
            public static readonly AlarmsMultiConverter _Instance = new AlarmsMultiConverter();
        }

        public static AlarmsMultiConverter Default { get { return Instancer._Instance; } }
 
        #region Implementation of IMultiValueConverter

        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        public virtual object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Expects at least 21 values: [0] link state, [1] protection, [2]-[5] status flags,
            // [6]/[7] a value and its limit, [8] input routing, [9] current AES3 routing,
            // [10]-[12] input-present flags, [13] the no-alarm text and [14]-[20] the alarm texts.
            if (values != null)
            {
                LinkState linkState = (LinkState)values[0];

                string result = string.Empty;

                // An unlinked device reports no alarms, so only the no-alarm text [13] is shown.
                if (linkState != LinkState.Unlinked)
                {
                    ProtectionType protectionType = (ProtectionType)values[1];

                    if (protectionType != ProtectionType.Undefined)
                    {
                        result = (string)values[14];
                    }

                    // A false flag at index i adds the text at i + 13, so flags [2]-[5] map to
                    // texts [15]-[18].
                    for (int i = 2; i < 6; i++)
                    {
                        if (!((bool)values[i]))
                        {
                            // Texts are joined with " | ". Example: a set protection and a false
                            // flag [3] give "[14] | [16]".
                            result += result != string.Empty ?
                                " | " + ((string)values[i + 13]) : ((string)values[i + 13]);
                        }
                    }

                    // Reaching the limit counts as an alarm, not only exceeding it.
                    if ((double)values[6] >= (double)values[7])
                    {
                        result += result != string.Empty ?
                            " | " + ((string)values[19]) : ((string)values[19]);
                    }

                    InputRouting inputRouting = (InputRouting)values[8];

                    bool inputRoutingError = false;


                    // Aes3 routing needs input [10]. Auto needs whichever of [10], [11] or [12]
                    // matches the current routing None, A or B. Other routings raise no routing
                    // alarm.
                    switch (inputRouting)
                    {
                        case InputRouting.Aes3:
                            if (!((bool)values[10]))
                            {
                                inputRoutingError = true;
                            }
                            break;
                        case InputRouting.Auto:
                            {
                                var currentRouting =
                                (KAESOP.AES3InputRouting)values[9];
                                if ((currentRouting == KAESOP.AES3InputRouting.None &&
                                     !((bool)values[10])) ||
                                    (currentRouting == KAESOP.AES3InputRouting.A &&
                                     !((bool)values[11])) ||
                                    (currentRouting == KAESOP.AES3InputRouting.B &&
                                     !((bool)values[12])))
                                {
                                    inputRoutingError = true;
                                }
                            }
                            break;
                    }

                    if (inputRoutingError)
                    {
                        result += result != string.Empty ?
                            " | " + ((string)values[20]) : ((string)values[20]);
                    }
                }

                // An empty result means nothing was reported, so the no-alarm text [13] is shown
                // instead.
                if (result == string.Empty)
                {
                    result = (string)values[13];
                }

                return result;
            }

            // Without values the binding keeps its current target value.
            return Binding.DoNothing;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <param name="value">The value that the binding target produces.</param><param name="targetTypes">The types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param><param name="parameter">The converter parameter to use.</param><param name="culture">The culture to use in the converter.</param>
        public virtual object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}

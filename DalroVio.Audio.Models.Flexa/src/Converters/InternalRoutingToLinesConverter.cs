using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DalroVio.Audio.Models.Flexa.ViewModels;
using DalroVio.Audio.Windows.Interfaces;

namespace DalroVio.Audio.Models.Flexa.Converters
{
        /// <summary>
        /// A multi-value converter that transforms routing data into the visibility of a vertical line.
        /// </summary>

        public class InternalRoutingToLinesConverter : IMultiValueConverter
        {
            /// <summary>
            /// Gets the instance of the converter.
            /// </summary>
            public static InternalRoutingToLinesConverter Default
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
                /// One shared instance is enough because the converter keeps no state between
                /// calls.
                /// </summary>
                internal static readonly InternalRoutingToLinesConverter _Instance = new InternalRoutingToLinesConverter();
            }
            #endregion

            /// <summary>
            /// This method converts routing data into the visibility of a vertical line
            /// (when parameter is 'v').
            /// </summary>
            /// <param name="value">The value.</param>
            /// <param name="targetType">the target type.</param>
            /// <param name="parameter">'v' for vertical lines.</param>
            /// <param name="culture">the culture</param>
            /// <returns>The visibility of the line, or DoNothing otherwise.</returns>

            public object Convert(object[] value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture)
            {
                // If the parameter is missing or is not a string, the binding target keeps its
                // current value.
                if (value != null && parameter!=null && parameter is String)
                {
                    var orientation = (String)parameter;
                    // The first value must be a JoinDataRole. Any other type makes the cast throw,
                    // and an empty array makes the index fail.
                    var role = (JoinDataRole)value[0];
                    // Only "v" is handled. Any other orientation string falls through to DoNothing
                    // and leaves the target unchanged.
                    if ((orientation).Equals("v"))
                    {
                        var ret = Visibility.Hidden;
                        // Only the BottomRC and TopRC roles show a vertical line; all other roles
                        // hide it. The line is hidden rather than collapsed, so the layout is
                        // kept.
                        if (role == JoinDataRole.BottomRC ||
                            role == JoinDataRole.TopRC)
                        {
                            ret = Visibility.Visible;
                        }
                        return ret;
                    }
                }
                return System.Windows.Data.Binding.DoNothing;
            }

            /// <summary>
            /// Not supported.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetType, object parameter,
                                       System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }

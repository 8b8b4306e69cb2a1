using System;
using System.Linq;
using System.Windows.Data;
using DalroVio.Globalization;
using DalroVio.Audio.Windows.ViewModels;

namespace DalroVio.Audio.Models.Flexa.Converters
{
        /// <summary>
        /// A multi-value converter that translate a way index to a bridged index.
        /// </summary>
        /// <remarks>
        /// This converter expects two values: an integer and a boolean.
        /// If the boolean is true, the integer will be divided by two.
        /// If the boolean is false, the integer will be returned unchanged.
        /// </remarks>
        public class WayIndexToBridgedIndexConverter : IMultiValueConverter
        {
            /// <summary>
            /// Gets the default converter.
            /// </summary>
            public static WayIndexToBridgedIndexConverter Default
            {
                get
                {
                    return Instancer._Instance;
                }
            }
            #region "Instancer"
            /// <summary>
            /// Sigleton instancer.
            /// </summary>
            static class Instancer
            {
                /// <summary>
                /// One shared instance is enough because the converter keeps no state between
                /// calls.
                /// </summary>
                internal static readonly WayIndexToBridgedIndexConverter _Instance = new WayIndexToBridgedIndexConverter();
            }
            #endregion

            /// <summary>
            /// Return a value.<br/>
            /// See <see cref="WayIndexToBridgedIndexConverter"/> class-level documentation.
            /// </summary>
            /// <param name="values">The incoming values.</param>
            /// <param name="targetType">Not in use.</param>
            /// <param name="parameter">Not in use.</param>
            /// <param name="culture">Not in use.</param>
            /// <returns>Either the index coming from the "values", or the result of a division of this value by two.</returns>
            public object Convert(object[] values, Type targetType,
                                  object parameter, System.Globalization.CultureInfo culture)
            {
                // A wrong count, a wrong type or a null array leaves the target unchanged instead
                // of throwing.
                if (values == null || values.Length != 2 || !(values[0] is int) || !(values[1] is bool))
                {
                    return Binding.DoNothing;
                }
                int index = (int)values[0];
                bool isBridged = (bool)values[1];
                if (isBridged)
                {
                    // Integer division truncates toward zero, so way indices 4 and 5 both map to
                    // bridged index 2. This keeps the two ways of a bridged pair on the same
                    // index.
                    index = index / 2;
                }
                // When isBridged is false, the index is returned unchanged.
                return index;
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

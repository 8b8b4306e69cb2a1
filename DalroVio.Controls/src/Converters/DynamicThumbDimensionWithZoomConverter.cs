using DalroVio.Extensions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter returns the dynamic thumbnail size using the provided current zoom size, the base zoom size and the provided base thumbnail dimension.
    /// </summary>
    public class DynamicThumbDimensionWithZoomConverter : IValueConverter
    {
        /// <summary>
        /// When true, the scale factor is wrapped in a Thickness instead of being returned as a
        /// double.
        /// </summary>
        private readonly bool m_toThickness;
        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static DynamicThumbDimensionWithZoomConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Provides a thickness instance of the converter.
        /// </summary>
        public static DynamicThumbDimensionWithZoomConverter Thickness
        {
            get
            {
                return Instancer._Thickness;
            }
        }

        private DynamicThumbDimensionWithZoomConverter(bool toThickness)
        {
            m_toThickness = toThickness;
        }

        /// <summary>
        /// Calculates the dynamic thumb size using the values provided.
        /// The calculation is executed by dividing the provided paramater which represents the new size by the provided <paramref name="value"/> which indicates the base size.
        /// </summary>
        /// <param name="value">Value which indicates the base size of the object.</param>
        /// <param name="targetType">This value is not used.</param>
        /// <param name="parameter">Value which indicates the new value to scale to.</param>
        /// <param name="culture">This value is not used.</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both the base size and the parameter are required. Without either, the target is
            // left unchanged.
            if (value == null
                || parameter == null)
                return Binding.DoNothing;


            // Either text failing to parse as a double also leaves the target unchanged.
            if(!double.TryParse(value.ToString(), out double val)
                || !double.TryParse(parameter.ToString(), out double pam))
                return Binding.DoNothing;

            // The parameter is divided by the value. A base of 100 and a parameter of 150 give
            // 1.5. A base of 0 yields infinity or NaN, following double division rather than
            // throwing.
            var scaleMultiplier = (pam / val);

            // The same factor is applied to all four sides of the Thickness.
            if (m_toThickness)
                return new Thickness(scaleMultiplier);

            return scaleMultiplier;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #region Instancer
        private static class Instancer
        {
            /// <summary>
            /// Both instances share one Convert. They differ only in whether the result is wrapped
            /// in a Thickness.
            /// </summary>
            internal static readonly DynamicThumbDimensionWithZoomConverter _Instance = new DynamicThumbDimensionWithZoomConverter(false);
            internal static readonly DynamicThumbDimensionWithZoomConverter _Thickness = new DynamicThumbDimensionWithZoomConverter(true);
        }
        #endregion
    }
}

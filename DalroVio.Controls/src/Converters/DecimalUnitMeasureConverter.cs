/*
 * Converts a double from one decimal unit and prefix to another through
 * DecimalUnitMeasure.ConvertTo, and converts back with the roles swapped. The units and prefixes
 * come from the settable properties rather than from the converter parameter. Default is one
 * shared instance, so properties set on it are seen by every user of Default.
 */
using DalroVio.Extensions;
using DalroVio.Globalization;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    public class DecimalUnitMeasureConverter
        : IValueConverter
    {
        public static DecimalUnitMeasureConverter Default { get => Instancer._Instance; }

        static class Instancer
        {
            internal static readonly DecimalUnitMeasureConverter _Instance = new DecimalUnitMeasureConverter();
        }

        /// <summary>
        /// Both unit fields start null. Conversion does nothing until From and To are both set.
        /// </summary>
        private DecimalUnitMeasure m_From;
        private DecimalUnitMeasurePrefix m_FromPrefix;
        private DecimalUnitMeasure m_To;
        private DecimalUnitMeasurePrefix m_ToPrefix;


        public DecimalUnitMeasurePrefix FromPrefix { get => m_FromPrefix; set => m_FromPrefix = value; }
        public DecimalUnitMeasurePrefix ToPrefix { get => m_ToPrefix; set => m_ToPrefix = value; }
        public DecimalUnitMeasure From { get => m_From; set => m_From = value; }
        public DecimalUnitMeasure To { get => m_To; set => m_To = value; }

        #region Constructors and destructors

        public DecimalUnitMeasureConverter() : base()
        {
            m_From = null;
            m_To = null;
            m_FromPrefix = DecimalUnitMeasurePrefix.NoPrefix;
            m_ToPrefix = DecimalUnitMeasurePrefix.NoPrefix;
        }

        #endregion

        #region IValueConverter implementation

        /// <summary>
        /// The value must be a boxed double. A boxed int or another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (m_From != null && m_To != null)
                return m_From.ConvertTo((double)value, m_FromPrefix, m_ToPrefix, m_To);
            else
                return Binding.DoNothing;
        }

        /// <summary>
        /// The back direction converts from To into From, with the two prefixes swapped, so it
        /// reverses Convert.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (m_From != null && m_To != null)
                return m_To.ConvertTo((double)value, m_ToPrefix, m_FromPrefix, m_From);
            else
                return Binding.DoNothing;
        }

        #endregion
    }
}

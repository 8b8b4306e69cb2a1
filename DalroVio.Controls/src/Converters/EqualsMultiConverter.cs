using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Converter which performs a multi-value binding to ensure all the values provided in the binding are equal (via the <see cref="object.Equals(object)"/>) method.
    /// </summary>
    public class EqualsMultiConverter : IMultiValueConverter
    {
        #region Fields

        /// <summary>
        /// Selects a bool result, or a Visibility result that is normal or inverted.
        /// </summary>
        private readonly ResultType m_resultType;

        #endregion

        #region Properties

        /// <summary>
        /// Provides the base type instance of the converter.
        /// </summary>
        public static EqualsMultiConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Provides a visibility instance of the converter.
        /// If all the elements are equal, <see cref="Visibility.Visible"/> is returned, otherwise, the visibility provided in the parameter (or <see cref="Visibility.Collapsed"/>) is returned.
        /// </summary>
        public static EqualsMultiConverter ToVisibility
        {
            get
            {
                return Instancer._ToVisibility;
            }
        }

        /// <summary>
        /// Provides a visibility instance of the converter.
        /// If all the elements are equal, <see cref="Visibility.Collapsed"/> is returned, otherwise, <see cref="Visibility.Visible"/> is returned.
        /// </summary>
        public static EqualsMultiConverter ToNotVisibility
        {
            get
            {
                return Instancer._ToNotVisibility;
            }
        }

        #endregion

        #region Constructor

        private EqualsMultiConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        #endregion

        /// <summary>
        /// Determines from the values provided whether all of them are equal.
        /// Will return false if the values is null.
        /// For each entry in the enumeration, the Equals will be run against the previous item.
        /// Should one operation fail, the method will return false.
        /// </summary>
        /// <param name="values">Set of values to be compared.</param>
        bool allEquals(object[] values)
        {
            if (values != null)
                for (int i = 1; i < values.Length; i++)
                {
                    if (!Equals(values[i - 1], values[i]))
                        return false;
                }
            else
                return false;

            return true;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var equals = allEquals(values);

            if (m_resultType == ResultType.Default)
                return equals;



            // A Visibility parameter supplies the state used in place of Visible. With no such
            // parameter, that state is Collapsed. Both visibility modes use it.
            var visibilityParam = Visibility.Collapsed;

            if (parameter is Visibility)
                visibilityParam = (Visibility)parameter;


            // ToNotVisibility with all values equal returns the parameter state, so passing Hidden
            // there hides the element without collapsing it.
            if (equals)
                return m_resultType == ResultType.Visibility
                    ? Visibility.Visible
                    : visibilityParam;


            return m_resultType == ResultType.Visibility
                ? visibilityParam
                : Visibility.Visible;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #region Instancer

        private static class Instancer
        {
            internal static readonly EqualsMultiConverter _Instance = new EqualsMultiConverter(ResultType.Default);
            internal static readonly EqualsMultiConverter _ToVisibility = new EqualsMultiConverter(ResultType.Visibility);
            internal static readonly EqualsMultiConverter _ToNotVisibility = new EqualsMultiConverter(ResultType.NotVisibility);
        }

        #endregion

        private enum ResultType
        {
            Default,
            Visibility,
            NotVisibility
        }
    }
}

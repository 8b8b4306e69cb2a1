using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Conveter which compares the provided value with the parameter, returning by the compliance
    /// </summary>
    public class EqualsConverter : IValueConverter
    {
        #region Fields

        /// <summary>
        /// Chooses between the bool and Visibility outputs and whether the outcome is inverted.
        /// </summary>
        private readonly ResultType m_resultType;

        #endregion

        #region Properties

        /// <summary>
        /// Provides the default instance of the converter.
        /// </summary>
        public static EqualsConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }
        /// <summary>
        /// Provides a negated <see cref="Boolean"/> instance of the converter.
        /// </summary>
        public static EqualsConverter ToNot
        {
            get
            {
                return Instancer._ToNot;
            }
        }

        /// <summary>
        /// Provides a <see cref="Visibility"/> instance of the converter.
        /// </summary>
        public static EqualsConverter ToVisibility
        {
            get
            {
                return Instancer._ToVisibility;
            }
        }

        /// <summary>
        /// Provides a negated <see cref="Visibility"/> instance of the converter.
        /// </summary>
        public static EqualsConverter ToNotVisibility
        {
            get
            {
                return Instancer._ToNotVisibility;
            }
        }

        #endregion

        #region Constructor

        private EqualsConverter(ResultType resultType)
        {
            m_resultType = resultType;
        }

        #endregion

        /// <summary>
        /// Compares the bound value with the parameter.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool isEqual;

            //If both are null - they are equal, otherwise - use the equals method
            if (value == null && parameter == null)
                isEqual = true;
            else if (value != null && parameter != null)
                isEqual = value.Equals(parameter);
            else
                isEqual = false;

            switch(m_resultType)
            {
                case ResultType.Default:
                    return isEqual;

                case ResultType.ToNot:
                    return !isEqual;

                // Non-equal maps to Collapsed, not Hidden, so the element also gives up its layout
                // space.
                case ResultType.ToVisibility:
                    return isEqual ? Visibility.Visible : Visibility.Collapsed;

                case ResultType.ToNotVisibility:
                    return isEqual ? Visibility.Collapsed : Visibility.Visible;

                // Unreachable with the instances created in Instancer.
                default:
                    return Binding.DoNothing;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        #region Instancer

        private static class Instancer
        {
            internal static readonly EqualsConverter _Instance = new EqualsConverter(ResultType.Default);
            internal static readonly EqualsConverter _ToNot = new EqualsConverter(ResultType.ToNot);
            internal static readonly EqualsConverter _ToNotVisibility = new EqualsConverter(ResultType.ToNotVisibility);
            internal static readonly EqualsConverter _ToVisibility = new EqualsConverter(ResultType.ToVisibility);
        }

        #endregion

        private enum ResultType
        {
            Default,
            ToNot,
            ToVisibility,
            ToNotVisibility
        }
    }
}

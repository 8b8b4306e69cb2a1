using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Reports whether an enum value contains the flag given as the parameter, as a bool or a
    /// Visibility, optionally inverted.
    /// </summary>
    public class EnumHasFlagConverter : IValueConverter
    {
        /// <summary>
        /// Only used by the visibility instances, as the state returned when the outcome is false.
        /// </summary>
        private readonly Visibility m_falseValue;
        private readonly bool m_invert;
        private readonly bool m_toVisibility;

        /// <summary>
        /// Provides a boolean instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToBoolean
        {
            get
            {
                return Instancer._ToBoolean;
            }
        }

        /// <summary>
        /// Provides a inverted boolean instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToNotBoolean
        {
            get
            {
                return Instancer._ToNotBoolean;
            }
        }

        /// <summary>
        /// Provides a inverted visibility instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToNotVisibility
        {
            get
            {
                return Instancer._ToNotVisibility;
            }
        }

        /// <summary>
        /// Provides a visibility instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToVisibility
        {
            get
            {
                return Instancer._ToVisibility;
            }
        }

        /// <summary>
        /// Provides a visibility instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToVisibilityCollapsed
        {
            get
            {
                return Instancer._ToVisibilityCollapsed;
            }
        }

        /// <summary>
        /// Provides a visibility instance of the converter
        /// </summary>
        public static EnumHasFlagConverter ToNotVisibilityCollapsed
        {
            get
            {
                return Instancer._ToNotVisibilityCollapsed;
            }
        }

        /// <summary>
        /// falseValue only matters when toVisibility is true. The boolean instances pass Hidden,
        /// but it is never read for them.
        /// </summary>
        private EnumHasFlagConverter(bool invert, bool toVisibility, Visibility falseValue = Visibility.Hidden)
        {
            m_invert = invert;
            m_toVisibility = toVisibility;
            m_falseValue = falseValue;
        }

        /// <summary>
        /// Determines the return value based on the <paramref name="hasFlag"/>.
        /// The object will be converted to the requested type.
        /// </summary>
        /// <param name="hasFlag">Indicates whether the value has the provided flag or not.</param>
        private object getReturnValue(bool hasFlag)
        {
            // Inversion happens before the mapping to Visibility, so the inverted visibility
            // instances return Visible when the flag is absent.
            if(m_invert)
                hasFlag = !hasFlag;

            if(m_toVisibility)
                return hasFlag ? Visibility.Visible : m_falseValue;

            return hasFlag;
        }

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both value and parameter must be enums, or the target is left unchanged. HasFlag
            // throws when they are of different enum types. A parameter whose numeric value is 0
            // always counts as present.
            if (!(value is Enum enumValue)
                || !(parameter is Enum otherEnum))
                return Binding.DoNothing;

            return getReturnValue(enumValue.HasFlag(otherEnum));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #region Instancer

        private static class Instancer
        {
            /// <summary>
            /// The six instances cover each combination of inversion, output type and
            /// hidden-versus-collapsed false state.
            /// </summary>
            internal static readonly EnumHasFlagConverter _ToBoolean = new EnumHasFlagConverter(false, false, Visibility.Hidden);
            internal static readonly EnumHasFlagConverter _ToNotBoolean = new EnumHasFlagConverter(true, false, Visibility.Hidden);
            internal static readonly EnumHasFlagConverter _ToNotVisibility = new EnumHasFlagConverter(true, true, Visibility.Hidden);
            internal static readonly EnumHasFlagConverter _ToNotVisibilityCollapsed = new EnumHasFlagConverter(true, true, Visibility.Collapsed);
            internal static readonly EnumHasFlagConverter _ToVisibility = new EnumHasFlagConverter(false, true, Visibility.Hidden);
            internal static readonly EnumHasFlagConverter _ToVisibilityCollapsed = new EnumHasFlagConverter(false, true, Visibility.Collapsed);
        }
        #endregion
    }
}

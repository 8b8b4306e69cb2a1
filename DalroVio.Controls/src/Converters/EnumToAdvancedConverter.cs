using DalroVio.Extensions;
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.Controls.Converters
{
    /// <summary>
    /// Advanced enum converter used to connvert enums to a specific object.
    /// </summary>
    public class EnumToAdvancedConverter : IValueConverter
    {
        /// <summary>
        /// Maps the comparison outcome to the final bound object, which is a bool or a Visibility
        /// depending on the instance.
        /// </summary>
        private readonly Func<bool, Object> m_getResult;

        #region Boolean converters

        /// <summary>
        /// Provides a default, non-inverter converted which converts the ennum to a boolean.
        /// </summary>
        public static IValueConverter ToBooleanDefault
        {
            get
            {
                return ToBoolean.Default;
            }
        }

        /// <summary>
        /// Provides an inverted converter which converts the enum to a boolean.
        /// </summary>
        public static IValueConverter ToBooleanNot
        {
            get
            {
                return ToBoolean.Not;
            }
        }

        #endregion

        #region Visibility converters

        /// <summary>
        /// Provides a default, non-inverted converter which converts the enum to a visibility value
        /// </summary>
        public static IValueConverter ToVisibilityDefault
        {
            get
            {
                return ToVisibility.Default;
            }
        }

        /// <summary>
        /// Provides an inverted converter which converts the enum to a visibility value
        /// </summary>
        public static IValueConverter ToVisibilityNot
        {
            get
            {
                return ToVisibility.Not;
            }
        }

        /// <summary>
        /// Provides a converter which converts the enum into a visibility value, where on false, the collapsed boolean is used.
        /// </summary>
        public static IValueConverter ToVisibilityCollapsed
        {
            get
            {
                return ToVisibility.Collapsed;
            }
        }

        /// <summary>
        /// Provides a converter which converts the enum into a non-visibility value, where on false, the collapsed boolean is used.
        /// </summary>
        public static IValueConverter ToVisibilityNotCollapsed
        {
            get
            {
                return ToVisibility.NotCollapsed;
            }
        }
        
        #endregion

        /// <summary>
        /// The constructor is private, so instances exist only through the nested containers.
        /// </summary>
        private EnumToAdvancedConverter(Func<bool, Object> getResult)
        {
            m_getResult = getResult;
        }

        /// <summary>
        /// Converts the provided enum (or enums, if in an IEnumerable type) to a boolean value.
        /// </summary>
        /// <param name="value">Enum value which will be converted</param>
        /// <param name="parameter">Parameter value which will result determine the boolean result</param>
        /// <returns>
        /// If the value provided is not an enum, false will be returned.
        /// If the parameter is not a valid enum, false will be returned.
        /// In case the conversion above does not fail, the <see cref="object.Equals(object, object)"/> between the two values will determined.
        /// </returns>
        public static bool Convert(object value, object parameter)
        {
            // Anything that is not an enum, null included, gives false before any comparison.
            if (!(value is Enum))
                return false;

            // An array parameter matches when any element equals the value, which lets one binding
            // match several members.
            if (parameter is Array enumArray)
                return enumArray.Any(x => Equals(x, value));

            // Equals on boxed enums requires the same enum type as well as the same value. An
            // integer parameter with a matching number therefore gives false.
            return Equals(parameter, value);
        }
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The comparison is shared by all instances. Only the mapping of its result differs.
            var result = Convert(value, parameter);

            return m_getResult(result);
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Container of boolean converters.
        /// </summary>
        public static class ToBoolean
        {
            #region Properties

            /// <summary>
            /// Provides a default, non-inveted converter which converts a value to a boolean.
            /// </summary>
            public static IValueConverter Default { get; }

            /// <summary>
            /// Provides o inverted converter which converts a value to a boolean.
            /// </summary>
            public static IValueConverter Not { get; }

            #endregion

            /// <summary>
            /// Initialised once, on first access of either property.
            /// </summary>
            static ToBoolean()
            {
                Default = new EnumToAdvancedConverter(x => x);
                Not = new EnumToAdvancedConverter(x => !x);
            }
        }

        /// <summary>
        /// Container of visibility converters.
        /// </summary>
        public static class ToVisibility
        {
            #region Properties

            /// <summary>
            /// Provides the default, non-inverted converter which converts a value to a visibility object.
            /// </summary>
            public static IValueConverter Default { get; }

            /// <summary>
            /// Provides the inverted converter which converts a value to a visibility object.
            /// </summary>
            public static IValueConverter Not { get; }

            /// <summary>
            /// Provides the and non-inverted converter which uses the <see cref="Visibility.Collapsed"/> as false value
            /// </summary>
            public static IValueConverter Collapsed { get; }

            /// <summary>
            /// Provides the and inverted converter which uses the <see cref="Visibility.Collapsed"/> as false value
            /// </summary>
            public static IValueConverter NotCollapsed { get; }

            #endregion

            /// <summary>
            /// The false state is Hidden for Default and Not, and Collapsed for Collapsed and
            /// NotCollapsed.
            /// </summary>
            static ToVisibility()
            {
                Default = new EnumToAdvancedConverter(x => x ? Visibility.Visible : Visibility.Hidden);
                Not = new EnumToAdvancedConverter(x => !x ? Visibility.Visible : Visibility.Hidden);
                Collapsed = new EnumToAdvancedConverter(x => x ? Visibility.Visible : Visibility.Collapsed);
                NotCollapsed = new EnumToAdvancedConverter(x => !x ? Visibility.Visible : Visibility.Collapsed);
            }
        }
    }
}

using Caliburn.Micro;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace DalroVio.MVVM.Windows
{
    /// <summary>
    /// Converts a ViewModel to a View
    /// </summary>
    public class ViewModelToViewConverter : IMultiValueConverter, IValueConverter
    {
        #region Statics

        /// <summary>
        /// Gets a default instance of the converter
        /// </summary>
        public static ViewModelToViewConverter Default
        {
            get
            {
                return Instancer._Instance;
            }
        }

        /// <summary>
        /// Gets a default instance of the converter where the result can be null
        /// </summary>
        public static ViewModelToViewConverter CanBeNull
        {
            get
            {
                return Instancer._CanBeNull;
            }
        }

        #endregion

        #region Privates

        private bool m_canBeNull;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so the only instances are the two shared ones exposed by
        /// Default and CanBeNull.
        /// </summary>
        private ViewModelToViewConverter(bool canBeNull = false)
        {
            m_canBeNull = canBeNull;
        }

        #endregion

        /// <summary>
        /// A helper static class to expose the instance in a lazy manner
        /// </summary>
        private static class Instancer
        {
            #region Fields

            /// <summary>
            /// Nested class fields are initialized only when Instancer is first touched, which
            /// defers creating both converters until one of the static properties is read.
            /// </summary>
            public static readonly ViewModelToViewConverter _Instance = new ViewModelToViewConverter();
            public static readonly ViewModelToViewConverter _CanBeNull = new ViewModelToViewConverter(true);

            #endregion
        }

        #region IMultiValueConverter
        /// <summary>
        /// Converts the values to a View or null if the conversion is not possible
        /// </summary>
        /// <param name="values">One ore more values to convert</param>
        /// <param name="targetType">The target <see cref="Type"/></param>
        /// <param name="parameter">An extra parameter to use</param>
        /// <param name="culture">The culture of the conversion</param>
        /// <returns>A new instance of the element or null if the conversion is not possile</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only the first value is converted. A null or unset first value gives no view,
            // because WPF passes UnsetValue while a multi-binding source is still unresolved.
            if (values != null && values.Length > 0
                && values[0] != null && values[0] != DependencyProperty.UnsetValue)
            {
                // An explicit converter parameter takes precedence over a second bound value as
                // the view context, so values[1] is ignored whenever a parameter is given.
                var context = parameter ?? (values.Length > 1 ? values[1] : null);
                var view = ViewLocator.LocateForModel(values[0], null, context);

                // Binding attaches the view model to the located view and applies the conventions,
                // so the returned element is ready to display.
                ViewModelBinder.Bind(values[0], view, context);

                return view;
            }
            // Binding.DoNothing keeps the target's current value, so the default instance leaves
            // the last view in place. The CanBeNull instance clears the target instead.
            return this.m_canBeNull ? null : Binding.DoNothing;
        }

        /// <summary>
        /// Converting back from a View is not supported
        /// </summary>
        /// <param name="value">The value to convert</param>
        /// <param name="targetTypes">The target types</param>
        /// <param name="parameter">An extra parameter to use</param>
        /// <param name="culture">The language</param>
        /// <returns>Never returns, always throws a <see cref="NotSupportedException"/></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from View to ViewModel");
        }

        #endregion

        #region IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The single-value path wraps the value as values[0]. With no second value, the
            // context can come only from the parameter.
            return Convert(new object[] { value }, targetType, parameter, culture);
        }


        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from View to ViewModel");
        }

        #endregion

    }
}

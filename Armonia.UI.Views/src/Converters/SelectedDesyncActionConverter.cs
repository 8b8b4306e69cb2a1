using System;
using System.Globalization;
using System.Windows.Data;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// Converter used to determine the display state of a RadioButton according to parameter comparison.
    /// </summary>
    public class SelectedDesyncActionConverter : IValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static SelectedDesyncActionConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private SelectedDesyncActionConverter() : base()
        {
        }

        #endregion Constructors

        #region IValueConverter

        /// <inheritdoc/>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Checks the radio button whose parameter equals the bound value; a null value matches
            // only a null parameter.
            return object.Equals(value, parameter);
        }

        /// <inheritdoc/>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a checked button writes its parameter back; unchecking leaves the source
            // unchanged. A null or non-bool value throws here.
            return (bool)value ? parameter : Binding.DoNothing;
        }

        #endregion IValueConverter

        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly SelectedDesyncActionConverter _Instance = new SelectedDesyncActionConverter();
        }

        #endregion Instancer
    }
}

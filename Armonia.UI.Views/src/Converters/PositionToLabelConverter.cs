using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Resources;

namespace Armonia.UI.Views.Converters
{
    /// <summary>
    /// converts from the device postion to either Auto or #?position
    /// </summary>
    public class PositionToLabelConverter : IValueConverter
    {
        #region Class members and Properties

        /// <summary>
        /// Converter instance implemented as a static singleton.
        /// </summary>
        public static PositionToLabelConverter Default { get { return Instancer._Instance; } }

        #endregion Class members and Properties

        #region Constructors

        /// <summary>
        /// Class constructor.
        /// </summary>
        private PositionToLabelConverter() : base() { }
        ///convert from position to label
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only a boxed uint is accepted; int or other numeric types leave the target
            // unchanged.
            uint position;

            if(value is uint intRes)
            {
                position = intRes;
            }
            else
            {
                return Binding.DoNothing;
            }

            //if the position is zero then we are in auto, otherwise we are in chain position.
            return position is 0 ? "Auto" : $"# {position}";
        }
        //not implemented
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotImplementedException("Not implemented");

        #endregion Constructors

        #region Instancer

        /// <summary>
        /// This class provides a lazy-loaded singleton holder for this class.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Singleton implementation instance.
            /// </summary>
            internal static readonly PositionToLabelConverter _Instance = new PositionToLabelConverter();
        }

        #endregion Instancer
    }
}

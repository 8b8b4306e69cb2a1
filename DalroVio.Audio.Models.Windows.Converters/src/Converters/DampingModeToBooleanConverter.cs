/*
 * Maps a DampingMode to a checkbox-style flag and back for WPF bindings. Level reads as false and
 * every other mode reads as true. A true flag writes back EqualizedIr, and a false flag writes
 * back Level. The private constructor leaves Default as the only instance.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using Common.KDSP;

    [ValueConversion(typeof(DampingMode), typeof(bool))]
    public class DampingModeToBooleanConverter : IValueConverter
    {
        private DampingModeToBooleanConverter() { }

        #region Instancer

        private static class Instancer
        {
            internal static readonly DampingModeToBooleanConverter _Instance
                = new DampingModeToBooleanConverter();
        }

        public static DampingModeToBooleanConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Public Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A null source gives false, so an unset mode shows the same as Level.
            if (value != null)
                return ((DampingMode)value != DampingMode.Level);
            else
                return false;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A null flag writes back EqualizedIr. Any mode other than Level or EqualizedIr that
            // goes through Convert and then ConvertBack comes back as EqualizedIr.
            if (value != null)
                return ((Boolean)value) ? DampingMode.EqualizedIr : DampingMode.Level;
            else
                return DampingMode.EqualizedIr;
        }

        #endregion
    }
}

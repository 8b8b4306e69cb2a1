/*
 * Maps an RJ45LinkState to a flag that is true for every state except Off. A null value also gives
 * false. Converting back is not supported, and the private constructor leaves Default as the only
 * instance.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using Common.KAESOP;

    [ValueConversion(typeof(RJ45LinkState), typeof(bool))]
    public class RJ45LinkStateToBooleanConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly RJ45LinkStateToBooleanConverter _Instance
                = new RJ45LinkStateToBooleanConverter();
        }

        public static RJ45LinkStateToBooleanConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Private Methods

        private RJ45LinkStateToBooleanConverter() { }

        #endregion

        #region Public Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            // A non-null value of another type throws on the unboxing cast.
            if (value != null)
                return ((RJ45LinkState)value != RJ45LinkState.Off);
            else
                return false;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Boolean to RJ45LinkState");
        }

        #endregion
    }
}

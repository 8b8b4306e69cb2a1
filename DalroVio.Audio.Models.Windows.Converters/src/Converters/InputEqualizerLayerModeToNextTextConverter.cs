/*
 * Shows the description of the LayerMode that follows the bound one. The enum values are captured
 * once in the order Enum.GetValues returns them, which is ascending underlying value. The bound
 * mode's position is then advanced by one through Wrap before the lookup.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using Common.Equalizers;
    using Extensions;

    [ValueConversion(typeof(LayerMode), typeof(String))]
    public class InputEqualizerLayerModeToNextTextConverter : IValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            internal static readonly InputEqualizerLayerModeToNextTextConverter _Instance =
                new InputEqualizerLayerModeToNextTextConverter();
        }

        public static InputEqualizerLayerModeToNextTextConverter Default
        {
            get { return Instancer._Instance; }
        } 

        #endregion

        #region Implementation of IValueConverter

        /// <summary>
        /// The list is built once per process and shared by all conversions.
        /// </summary>
        private static readonly IList<LayerMode> m_ModeValues = new List<LayerMode>((LayerMode[])Enum.GetValues(typeof(LayerMode)));

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value or a value of another type throws on this unboxing cast.
            var mode = (LayerMode)value;
            // For the last mode, IndexOf plus one equals Count, which lies outside the list. The
            // Wrap extension is given bounds 0 and Count before the value is used as an index.
            var index = (m_ModeValues.IndexOf(mode) + 1).Wrap(0, m_ModeValues.Count);

            return m_ModeValues[index].GetDescription();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from String to LayerMode");
        } 

        #endregion
    }
}

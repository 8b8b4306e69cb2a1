/*
 * Hides the bound element while a layer is in Drive mode and shows it for every other LayerMode.
 * The conversion is one-way, and Default is the only instance.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Windows;
    using global::System.Windows.Data;
    using global::System.Globalization;

    using Common.Equalizers;

    [ValueConversion(typeof(LayerMode), typeof(Visibility))]
    public class InputEqualizerLayerModeToVisibilityConverter : IValueConverter
    {
        /// <summary>
        /// With the constructor private, XAML must reference Default instead of creating its own
        /// instance.
        /// </summary>
        private InputEqualizerLayerModeToVisibilityConverter() { }

        #region Instancer

        private static class Instancer
        {
            internal static readonly InputEqualizerLayerModeToVisibilityConverter _Instance
                = new InputEqualizerLayerModeToVisibilityConverter();
        }

        public static InputEqualizerLayerModeToVisibilityConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Hidden keeps the element's layout space, so neighbouring controls don't move when
            // the mode changes. A null value throws on the cast.
            return ((LayerMode)value == LayerMode.Drive) ? Visibility.Hidden : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Visibility to LayerMode");
        }
    }
}

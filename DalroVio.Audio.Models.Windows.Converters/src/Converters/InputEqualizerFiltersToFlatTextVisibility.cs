/*
 * Decides whether a "flat" indication is shown for an equalizer. It stays Visible while no
 * enable-capable filter on any layer has Enable.EditableState set. It turns Hidden as soon as one
 * does. An equalizer with no layers, or with no filters implementing ISupportEnable, therefore
 * shows Visible.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using Common.Equalizers.Interfaces;
    using global::System;
    using global::System.Windows;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using System.Linq;

    public class InputEqualizerFiltersToFlatTextVisibility : IValueConverter
    {
        #region Instancer
        private static class Instancer
        {
            internal static readonly InputEqualizerFiltersToFlatTextVisibility _Instance =
                new InputEqualizerFiltersToFlatTextVisibility();
        }

        public static InputEqualizerFiltersToFlatTextVisibility Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var equalizer = value as IEqualizer;

            // Values that aren't an IEqualizer leave the target unchanged.
            if (equalizer == null)
                return Binding.DoNothing;

            // OfType skips filters that don't implement ISupportEnable. Any stops at the first
            // enabled filter it finds.
            return equalizer.Layers.Any(l => l.Filters.OfType<Common.Interfaces.ISupportEnable>().Any(f => f.Enable.EditableState)) ? Visibility.Hidden : Visibility.Visible;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Visibility to an equalizer");
        }

        #endregion
    }
}

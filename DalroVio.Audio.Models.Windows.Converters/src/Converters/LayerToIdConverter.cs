/*
 * Turns an equalizer layer into a one-based position label such as "1" or "2". A read-only
 * input-equalizer layer gets the position of the layer it references, taken from that layer's own
 * equalizer. A mirrored layer therefore shows the same number as its source.
 */
namespace DalroVio.Audio.Models.Windows.Converters
{
    using global::System;
    using global::System.Globalization;
    using global::System.Windows.Data;

    using Common.Equalizers.Interfaces;
    using Models.Equalizers;
    using Models.InputEqualizer;

    [ValueConversion(typeof(Layer), typeof(String))]
    public class LayerToIdConverter : IValueConverter
    {
        #region Instancer

        private static class Instancer
        {
            internal static readonly LayerToIdConverter _Instance = new LayerToIdConverter();
        }

        public static LayerToIdConverter Default { get { return Instancer._Instance; } }

        #endregion

        #region Public Methods

        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            var layer = value as Layer;
            if (layer != null)
            {
                var layerIndex = 0;

                // The read-only subtype is checked first, and its own Equalizer is not consulted.
                var inputEqualizerReadOnlyLayer = layer as InputEqualizerReadOnlyLayer;
                if (inputEqualizerReadOnlyLayer != null)
                {
                    layerIndex =
                        inputEqualizerReadOnlyLayer.ReferenceLayer.Equalizer.Layers.IndexOf(
                            inputEqualizerReadOnlyLayer.ReferenceLayer);
                }
                else
                {
                    layerIndex = layer.Equalizer.Layers.IndexOf(layer);
                }

                // IndexOf is zero-based, so the layer at index 2 is labelled "3". If IndexOf
                // reports -1 for a layer missing from the list, the label is "0".
                return (layerIndex + 1).ToString();
            }

            // Values that aren't a layer produce an empty label instead of DoNothing, which clears
            // the displayed text.
            return String.Empty;
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a layer id to a layer instance");
        }

        #endregion
    }
}

/*
 * Gives a layer's one-based position in its equalizer's Layers collection as text for display. A
 * read-only input-equalizer layer is numbered by the layer it references, so both show the same
 * id. A null value or one that isn't a Layer gives an empty string. It is one-way, and ConvertBack
 * always throws.
 */
namespace DalroVio.Audio.Models.Converters
{
	using System;
	using System.Globalization;
	using System.Windows.Data;
	using DalroVio.Audio.Models.Equalizers;
	using DalroVio.Audio.Models.InputEqualizer;

	[ValueConversion(typeof(Layer), typeof(string))]
    public class LayerToIdConverter : IValueConverter
    {
        #region static instancer
        
        
        private static class Instancer
        {
            internal static readonly LayerToIdConverter _Instance = new LayerToIdConverter();
        } 
        public static LayerToIdConverter Default
        { get { return Instancer._Instance; } }

        #endregion

        #region IValueWindowsConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Layer layer = value as Layer;
            if(layer != null )
            {
                int currentLayer = 0;
                // A read-only layer is located through ReferenceLayer in that layer's own
                // equalizer, not through its own Equalizer.
                if (layer is InputEqualizerReadOnlyLayer)
                {
                    InputEqualizerReadOnlyLayer inputEqualizerReadOnlyLayer = (InputEqualizerReadOnlyLayer)layer;
                    currentLayer = inputEqualizerReadOnlyLayer.ReferenceLayer.Equalizer.Layers.IndexOf(inputEqualizerReadOnlyLayer.ReferenceLayer);
                }
                else
                {
                    currentLayer = layer.Equalizer.Layers.IndexOf(layer);
                }
                // The zero-based index is shifted by one, so the first layer (index 0) shows as
                // "1".
                return (currentLayer + 1).ToString();
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back a layer id to a layer instance");
        }

        #endregion

    }
}

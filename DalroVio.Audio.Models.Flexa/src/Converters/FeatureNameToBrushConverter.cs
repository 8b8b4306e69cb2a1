/*
 * Picks a brush for a feature name from a Brush array passed as ConverterParameter. The two preset
 * names map to index 1, and any other name maps to index 0. A null value or a missing array leaves
 * the target unchanged.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace DalroVio.Audio.Models.Flexa.Converters
{
    /// <summary>
    /// Converter from a feature name to the brush associated with it.
    /// </summary>
    [ValueConversion(typeof(Channel), typeof(Brush), ParameterType = typeof(Brush[]))]
    public class FeatureNameToBrushConverter : IValueConverter
    {
        public static FeatureNameToBrushConverter Default
        {
            get { return Instancer._Instance; }
        }

        private FeatureNameToBrushConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                // Matching uses ToString, so any object can be bound; the comparison is exact and
                // case-sensitive.
                string ch = value.ToString();

                // The array needs at least two brushes for the preset names and one for others; a
                // shorter array throws IndexOutOfRangeException.
                Brush[] brushesColorKit = (parameter as Brush[]);

                if (brushesColorKit != null)
                {
                    switch (ch)
                    {
                        case "Preset management":
                            return brushesColorKit[1];

                        case "Preset manager":
                            return brushesColorKit[1];

                        default:
                            return brushesColorKit[0];
                    }
                    
                }
            }

            return Binding.DoNothing;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("Cannot convert back from Brush to Channel");
        }

        private static class Instancer
        {
            public static readonly FeatureNameToBrushConverter _Instance = new FeatureNameToBrushConverter();
        }
    }
}

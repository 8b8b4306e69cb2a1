/*
 * Gives a Y value for a filter curve from the bound filter type and the FilterSamplesType passed
 * as the parameter. For magnitude samples most types give 0, while notch and band-pass types give
 * -1000. Minimum phase samples give 0 for any type. A null value gives 0, and any other
 * combination throws.
 */
using DalroVio.Audio.Common.Filters.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

namespace DalroVio.Audio.Common.Windows.Converters
{
    public class ParametricFilterTypeToYClosureConverter : IValueConverter
    {
        #region Static properties
        public static ParametricFilterTypeToYClosureConverter Default { get => Instancer._Instance; }
        #endregion

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null)
            {
                ParametricFilterType parametricFilterType = (ParametricFilterType)value;
                // The parameter is unboxed only after the null check, so a null value never
                // touches it. A non-null value with a null or wrongly typed parameter throws from
                // this cast.
                FilterSamplesType sampleType = (FilterSamplesType)parameter;

                if (sampleType == FilterSamplesType.Magnitude)
                {
                    // Every accepted type is listed, so a ParametricFilterType member not named
                    // here reaches default and throws EnumeratorArgumentUndefinedException instead
                    // of returning a value.
                    switch (parametricFilterType)
                    {
                        case ParametricFilterType.FirstOrderHighPass:
                        case ParametricFilterType.SecondOrderHighPass:
                        case ParametricFilterType.LinkwitzRileyHighPass:
                        case ParametricFilterType.AllPass:
                            return 0d;
                        case ParametricFilterType.Peaking:
                        case ParametricFilterType.HighShelf:
                        case ParametricFilterType.LowShelf:
                        case ParametricFilterType.FirstOrderHighShelf:
                        case ParametricFilterType.FirstOrderLowShelf:
                        case ParametricFilterType.FirstOrderLowPass:
                        case ParametricFilterType.SecondOrderLowPass:
                        case ParametricFilterType.LinkwitzRileyLowPass:
                        case ParametricFilterType.FirstOrderAllPass:
                        case ParametricFilterType.SecondOrderAllPass:
                            return 0d;
                        // Notch and the three band-pass types are the only ones placed at -1000
                        // instead of 0.
                        case ParametricFilterType.Notch:
                        case ParametricFilterType.BandPass:
                        case ParametricFilterType.BandPass2:
                        case ParametricFilterType.BandPass3:
                            return -1000d;
                        default:
                            throw new EnumeratorArgumentUndefinedException(nameof(value));
                    }
                }
                else if (sampleType == FilterSamplesType.MinimumPhase)
                {
                    return 0d;
                }

                // Reached for any FilterSamplesType other than Magnitude and MinimumPhase.
                throw new EnumeratorArgumentUndefinedException(nameof(parameter));
            }

            return 0d;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Nestec Classes

        private static class Instancer
        {
            #region Static fields and constants

            public static readonly ParametricFilterTypeToYClosureConverter _Instance = new ParametricFilterTypeToYClosureConverter();

            #endregion
        }

        #endregion
    }
}

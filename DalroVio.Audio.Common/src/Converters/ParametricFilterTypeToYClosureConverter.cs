using DalroVio.Audio.Common.Filters.Enums;
using System;
using System.Globalization;
using System.Windows.Data;

using DalroVio.Audio.Common.Filters;
using ParametricFilterType = DalroVio.Audio.Common.Filters.Enums.ParametricFilterType;
using FilterSamplesType = DalroVio.Audio.Common.Filters.Enums.FilterSamplesType;

namespace DalroVio.Audio.Common.Converters
{
    /// <summary>
    /// Converts the <see cref="Parametric.FilterType"/> and the <see cref="FilterSamples.SamplesType"/> properties into a Y closure value used by the parametric functions.
    /// </summary>
    public class ParametricFilterTypeToYClosureConverter : IValueConverter
    {
        /// <summary>
        /// Gets the current default instance of this converter, allowing the user to access updated properties at any time.
        /// </summary>
        public static ParametricFilterTypeToYClosureConverter Default
        {
            // Lazily created single instance; the constructor stays public.
            get { return Instancer._Instance; }
        }

        /// <summary>
        /// Converts a <see cref="ParametricFilterType"/> paramater into a correspondent Y Closure value.
        /// </summary>
        /// <param name="value">A <see cref="ParametricFilterType"/> to convert.</param>
        /// <param name="targetType">The type of the binding target property. Not applicable.</param>
        /// <param name="parameter">A <see cref="FilterSamplesType"/> value use to choose the Y Closure value.</param>
        /// <param name="culture">The culture to use in the converter. Not applicable.</param>
        /// <returns>The Y Close value.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null filter type gives the same 0.0 as the gain-type filters, so an unset binding
            // draws with a zero closure.
            if (value != null)
            {
                var parametricFilterType = (ParametricFilterType)value;
                // The parameter is cast directly; it must be a FilterSamplesType, otherwise the
                // cast throws.
                var filterSamplesType = (FilterSamplesType)parameter;

                switch (filterSamplesType)
                {
                    case FilterSamplesType.Frequency:

                        // Boost and cut filters and all-pass close the chart at 0, while pass and
                        // stop filters close at -1000, far below any plotted level, so their
                        // filled area reaches the bottom of the chart.
                        switch (parametricFilterType)
                        {
                            case ParametricFilterType.Peaking:
                            case ParametricFilterType.LowShelving:
                            case ParametricFilterType.HighShelving:
                            case ParametricFilterType.LowShelving6:
                            case ParametricFilterType.HighShelving6:
                            case ParametricFilterType.LowShelving12:
                            case ParametricFilterType.HighShelving12:
                            case ParametricFilterType.LowShelving3:
                            case ParametricFilterType.HighShelving3:
                            case ParametricFilterType.LowShelving9:
                            case ParametricFilterType.HighShelving9:
                            case ParametricFilterType.LowShelving15:
                            case ParametricFilterType.HighShelving15:
                            case ParametricFilterType.AllPass:
                                return 0.0;

                            case ParametricFilterType.LowPass:
                            case ParametricFilterType.HighPass:
                            case ParametricFilterType.BandPass:
                            case ParametricFilterType.BandStop:
                                return -1000.0;

                            default:
                                // Any filter type added to the enum must be listed here, or the
                                // chart throws for it.
                                throw new EnumeratorArgumentUndefinedException("value");
                        }

                    // The phase view always closes at 0 whatever the filter type.
                    case FilterSamplesType.Phase:

                        return 0.0;

                    default:

                        throw new EnumeratorArgumentUndefinedException("parameter");
                }
            }

            return 0.0;
        }

        /// <summary>
        /// Throws a <see cref="NotSupportedException"/> since there isn't a back conversion between 
        /// a <see cref="ParametricFilterType"/> and its correspondent Y Closure value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target. Not applicable.</param>
        /// <param name="targetType">The type to convert to. Not applicable.</param>
        /// <param name="parameter">An optional parameter to be used in the converter logic.</param>
        /// <param name="culture">The culture of the conversion. Not applicable.</param>
        /// <returns>Nothing since the method throws always a <see cref="NotSupportedException"/>.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// This class stores the instance shared by the entire application.
        /// </summary>
        private static class Instancer
        {
            /// <summary>
            /// Stores the instance shared by the entire application.
            /// </summary>
            internal static readonly ParametricFilterTypeToYClosureConverter _Instance = new ParametricFilterTypeToYClosureConverter();
        }
    }
}

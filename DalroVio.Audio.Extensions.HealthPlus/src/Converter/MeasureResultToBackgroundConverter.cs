/*
 * Maps a DiagnosticsMeasureResult to the background brush resource for its result pill, with one
 * resource per result value, through a shared converter instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Resources;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class MeasureResultToBackgroundConverter : IValueConverter
    {
        #region Properties

        public static MeasureResultToBackgroundConverter Default => Instancer._Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so Default is the only way to get an instance.
        /// </summary>
        private MeasureResultToBackgroundConverter()
        {
        }

        #endregion

        #region IValueConverter Member

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DiagnosticsMeasureResult type;
            if (value is DiagnosticsMeasureResult result)
            {
                type = result;
            }
            else
            {
                // Values that are not a DiagnosticsMeasureResult, null included, leave the target
                // unchanged.
                return Binding.DoNothing;
            }

            // A result value outside the five handled here throws ArgumentOutOfRangeException, so
            // a new result value needs its own arm and a matching Bg resource.
            return type switch
            {
                DiagnosticsMeasureResult.Ready => Resources.Resources.PillReadyBg,
                DiagnosticsMeasureResult.Pass => Resources.Resources.PillPassBg,
                DiagnosticsMeasureResult.Warning => Resources.Resources.PillWarningBg,
                DiagnosticsMeasureResult.Fail => Resources.Resources.PillFailBg,
                DiagnosticsMeasureResult.Invalid => Resources.Resources.PillInvalidBg,
                _ => throw new ArgumentOutOfRangeException()
            };
        }

        #endregion

        #region Unsupported methods

        /// <summary>
        /// Throws, so the converter only fits bindings that never write back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        #endregion

        #endregion

        #region Nested classes

        /// <summary>
        /// The field is set once, when Instancer is first reached through Default.
        /// </summary>
        private static class Instancer
        {
            internal static readonly MeasureResultToBackgroundConverter _Instance = new MeasureResultToBackgroundConverter();
        }

        #endregion
    }
}

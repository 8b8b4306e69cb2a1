/*
 * Maps a DiagnosticsMeasureResult to the foreground resource for its result pill, as the
 * counterpart of MeasureResultToBackgroundConverter, through a shared converter instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.Resources;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class MeasureResultToForegroundConverter : IValueConverter
    {
        #region Properties

        public static MeasureResultToForegroundConverter Default => Instancer._Instance;

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor is private, so Default is the only way to get an instance.
        /// </summary>
        private MeasureResultToForegroundConverter()
        {
        }

        #endregion

        #region IValueConverter Member

        #region Public methods

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            DiagnosticsMeasureResult type;
            if (value is DiagnosticsMeasureResult measureResult)
            {
                type = measureResult;
            }
            else
            {
                // Values that are not a DiagnosticsMeasureResult, null included, leave the target
                // unchanged.
                return Binding.DoNothing;
            }

            // A result value outside the five handled here throws ArgumentOutOfRangeException, so
            // a new result value needs its own arm and a matching Fg resource.
            return type switch
            {
                DiagnosticsMeasureResult.Ready => Resources.Resources.PillReadyFg,
                DiagnosticsMeasureResult.Pass => Resources.Resources.PillPassFg,
                DiagnosticsMeasureResult.Warning => Resources.Resources.PillWarningFg,
                DiagnosticsMeasureResult.Fail => Resources.Resources.PillFailFg,
                DiagnosticsMeasureResult.Invalid => Resources.Resources.PillInvalidFg,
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
            internal static readonly MeasureResultToForegroundConverter _Instance = new MeasureResultToForegroundConverter();
        }

        #endregion
    }
}

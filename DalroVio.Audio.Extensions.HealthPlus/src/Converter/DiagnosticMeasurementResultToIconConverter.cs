/*
 * Maps a diagnostics measurement result to an image from ImagesLibrary: pass becomes a green
 * check, warning a warning brush, fail a red error circle, and invalid a question mark. Unknown
 * enum values and any input that is not a result fall back to ImagesLibrary.None. Passing the
 * string "no-pass-icon" as the parameter returns null for a pass, hiding the check while the other
 * results keep their icons. The private constructor leaves Default as the only instance.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;
using DalroVio.Images;

namespace DalroVio.Audio.Extensions.HealthPlus.Converter
{
    public class DiagnosticMeasurementResultToIconConverter : IValueConverter
    {
        public static DiagnosticMeasurementResultToIconConverter Default
        {
            get { return Instancer._Instance; }
        }

        private DiagnosticMeasurementResultToIconConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value, or a boxed value of another type, fails this test and falls through to
            // None below.
            if (value is DiagnosticsMeasureResult)
            {
                DiagnosticsMeasureResult diagResult = (DiagnosticsMeasureResult) value;
                switch (diagResult)
                {
                    case DiagnosticsMeasureResult.Pass:
                        return "no-pass-icon".Equals(parameter) ? null : ImagesLibrary.GreenCheck;
                    case DiagnosticsMeasureResult.Warning:
                        return ImagesLibrary.BRUSH_Warning;
                    case DiagnosticsMeasureResult.Fail:
                        return ImagesLibrary.RedCircleError;
                    case DiagnosticsMeasureResult.Invalid:
                        return ImagesLibrary.QuestionMarkCircleFill;
                    default:
                        return ImagesLibrary.None;
                }
            }
            return ImagesLibrary.None;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException("Not implemented");
        }

        private static class Instancer
        {
            internal static readonly DiagnosticMeasurementResultToIconConverter _Instance =
                new DiagnosticMeasurementResultToIconConverter();
        }
    }
}

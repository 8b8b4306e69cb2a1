using System.Globalization;

namespace DalroVio.Controls
{
    /// <summary>
    /// Number checks and conversions shared by the numeric controls and converters.
    /// </summary>
    public static class NumberHelper
    {
        /// <summary>
        /// True when <paramref name="text"/> reads as a number in <paramref name="culture"/>.
        /// </summary>
        public static bool IsNumeric(string text, CultureInfo culture)
        {
            return !string.IsNullOrWhiteSpace(text) &&
                   double.TryParse(text, NumberStyles.Float | NumberStyles.AllowThousands, culture ?? CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// Carries a step over from the range <paramref name="minimum"/>..<paramref name="maximum"/> to
        /// the range <paramref name="convertedMinimum"/>..<paramref name="convertedMaximum"/>: a step of 10
        /// over 0..100 is 0.1 over 0..1. An empty source range gives no step.
        /// </summary>
        public static double RescaleStep(double step, double minimum, double maximum, double convertedMinimum, double convertedMaximum)
        {
            var range = maximum - minimum;
            if (range == 0)
            {
                return 0;
            }

            return step * (convertedMaximum - convertedMinimum) / range;
        }
    }
}

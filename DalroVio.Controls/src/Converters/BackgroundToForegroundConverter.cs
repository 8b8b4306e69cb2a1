namespace DalroVio.Controls.Converters
{
    using System;
    using System.Globalization;
    using System.Windows.Data;
    using System.Windows.Media;
    using System.Drawing;
    using System.Windows;

    /// <summary>
    /// Class BackgroundToForegroundConverter.
    /// </summary>
    [ValueConversion(typeof(System.Drawing.Color), typeof(System.Drawing.Color))]
    public class BackgroundToForegroundConverter : IValueConverter
    {
        /// <summary>
        /// Default
        /// </summary>
        public static BackgroundToForegroundConverter Default { get { return Instancer._Instance; } }

        /// <summary>
        /// Converts the specified value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only System.Windows.Media.Color is handled; a System.Drawing.Color, a brush or null
            // falls through to black text.
            if(value != null && value is System.Windows.Media.Color)
            {
                var color = (System.Windows.Media.Color)value;
                // Black text is chosen when its contrast is at least white's, so a tie goes to
                // black. For example, a pure white background gives 21:1 for black and 1:1 for
                // white, so the result is black.
                var contrastoNero = LuminosityContrast(Colors.Black, color);
                var contrastoBianco = LuminosityContrast(Colors.White, color);

                // Determina il colore di testo che massimizza il contrasto
                return contrastoNero >= contrastoBianco ? new SolidColorBrush(Colors.Black) : new SolidColorBrush(Colors.White);
            }

            // Every unhandled input gets a fresh black brush.
            return new SolidColorBrush(Colors.Black);
        }
        
        /// <summary>
        /// Converts the back.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>System.Object.</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture) {
            return ColorToBrushConverter.Default.Convert(value, targetType, parameter, culture);
        }

        private double LuminosityContrast(System.Windows.Media.Color foreground, System.Windows.Media.Color background) {
            var foregroundLuminance = RelativeLuminance(foreground.R, foreground.G, foreground.B);
            var backgroundLuminance = RelativeLuminance(background.R, background.G, background.B);

            // The lighter colour is always the numerator, so the ratio is at least 1 whichever
            // argument is brighter; the 0.05 keeps pure black from dividing by zero.
            if (foregroundLuminance > backgroundLuminance)
                return (foregroundLuminance + 0.05) / (backgroundLuminance + 0.05);
            else
                return (backgroundLuminance + 0.05) / (foregroundLuminance + 0.05);
        }

        private double RelativeLuminance(byte r, byte g, byte b) {
            // Normalizza i valori RGB
            double rSRGB = r / 255.0;
            // Each channel is scaled from 0..255 to 0..1.
            double gSRGB = g / 255.0;
            double bSRGB = b / 255.0;

            // Calcola la luminosità relativa
            double R = rSRGB <= 0.03928 ? rSRGB / 12.92 : Math.Pow((rSRGB + 0.055) / 1.055, 2.4);
            // Channels at or below 0.03928 are scaled linearly and the rest follow the sRGB power
            // curve, giving linear light in 0..1.
            double G = gSRGB <= 0.03928 ? gSRGB / 12.92 : Math.Pow((gSRGB + 0.055) / 1.055, 2.4);
            double B = bSRGB <= 0.03928 ? bSRGB / 12.92 : Math.Pow((bSRGB + 0.055) / 1.055, 2.4);

            // Formula di contributo per la luminosità percepita
            return 0.2126 * R + 0.7152 * G + 0.0722 * B; 
        }

        /// <summary>
        /// Static instancer
        /// </summary>
        static class Instancer
        {
            /// <summary>
            /// A common instance of <see cref="BackgroundToForegroundConverter"/>
            /// </summary>
            internal static readonly BackgroundToForegroundConverter _Instance = new BackgroundToForegroundConverter();
        }

    }
}

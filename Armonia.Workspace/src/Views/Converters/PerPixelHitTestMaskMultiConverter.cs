/*
 * Builds a brush that paints a given visual, for use as a per-pixel hit-test mask, but only while
 * a boolean flag is on. The first bound value must be a boxed true and the second a Visual;
 * otherwise the result is null. The constructor is private, so the single instance reached through
 * Default is the only one.
 */
using System;
using System.Windows.Media;
using System.Windows.Data;
using System.Globalization;

namespace Armonia.Workspace.Views.Converters
{
    /// <summary>
    /// Converter per ottenere la mask per visualizzare il PerPixelHitTest
    /// </summary>
    public class PerPixelHitTestMaskMultiConverter : IMultiValueConverter
    {
        #region Properties

        /// <summary>
        /// Restituisce l'istanza da utilizzare
        /// </summary>
        public static PerPixelHitTestMaskMultiConverter Default
        {
            get { return Instancer._Instance; }
        }

        #endregion

        #region Initialization

        /// <summary>
        /// Custom constructor
        /// </summary>
        private PerPixelHitTestMaskMultiConverter()
        {}

        #endregion

        #region IMultiValueConverter

        /// <inheritdoc cref="IMultiValueConverter.Convert(object[],Type,object,CultureInfo)" />
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any failed check returns null, so the target gets no brush: a false or non-boolean
            // flag, a second value that is not a Visual, or fewer than two values.
            if (values == null || values.Length < 2 ||
                !(values[0] is Boolean) || !((Boolean)values[0]) ||
                !((values[1] as Visual) is Visual visual))
            {
                return null;
            }

            // A new brush is created on every evaluation; it refers to the visual itself, so it
            // follows that visual's rendering rather than a snapshot.
            return new VisualBrush(visual);
        }

        /// <inheritdoc cref="IMultiValueConverter.ConvertBack" />
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Nested Types

        private static class Instancer
        {
            #region Fields

            public static readonly PerPixelHitTestMaskMultiConverter _Instance = new PerPixelHitTestMaskMultiConverter();

            #endregion
        }

        #endregion
    }
}

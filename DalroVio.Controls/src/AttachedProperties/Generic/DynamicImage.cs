/*
 * Provides an ImageBrush attached property that any DependencyObject can carry, null by default.
 * The static setter and getter wrap SetValue and GetValue, and the getter casts the stored value
 * back to ImageBrush.
 */
using System.Windows;
using System.Windows.Media;

namespace DalroVio.Controls.AttachedProperties.Generic
{
    public class DynamicImage
    {
        public static readonly DependencyProperty ImageBrushProperty = DependencyProperty.RegisterAttached("ImageBrush", typeof(ImageBrush), typeof(DynamicImage), new PropertyMetadata(null));

        public static void SetImageBrush(DependencyObject element, ImageBrush value) => element.SetValue(ImageBrushProperty, value);

        public static ImageBrush GetImageBrush(DependencyObject element) => (ImageBrush)element.GetValue(ImageBrushProperty);
    }
}

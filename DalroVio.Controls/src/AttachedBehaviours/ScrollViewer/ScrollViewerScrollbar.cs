/*
 * Defines an attached Brush property that lets markup give a ScrollViewer a scrollbar background;
 * the class only stores and reads the value, so a style or template must read it from the
 * ScrollViewer to draw anything.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DalroVio.Controls.AttachedBehaviours.ScrollViewer
{
    public class ScrollViewerScrollbar
    {
        /// <summary>
        /// Defaults to null, meaning no brush; AffectsRender makes WPF re-render the ScrollViewer
        /// whenever the brush changes.
        /// </summary>
        public static readonly DependencyProperty ScrollbarBackgroundProperty =
            DependencyProperty.RegisterAttached(
                "ScrollbarBackground",
                typeof(System.Windows.Media.Brush),
                typeof(ScrollViewerScrollbar),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender)
            );

        public static void SetScrollbarBackground(System.Windows.Controls.ScrollViewer element, System.Windows.Media.Brush value)
        {
            element.SetValue(ScrollbarBackgroundProperty, value);
        }

        public static System.Windows.Media.Brush GetScrollbarBackground(System.Windows.Controls.ScrollViewer element)
        {
            return (System.Windows.Media.Brush)element.GetValue(ScrollbarBackgroundProperty);
        }
    }
}

// Stand-in for Divelements.SandRibbon.SandRibbon: the attached properties that a ribbon hands down to the
// elements under it.
using System.Windows;

namespace Divelements.SandRibbon
{
    public static class SandRibbon
    {
        /// <summary>
        /// Whether the ribbon that holds the element shows only its tab headers; inherited by the
        /// elements under the ribbon.
        /// </summary>
        public static readonly DependencyProperty IsMinimizedProperty =
            DependencyProperty.RegisterAttached("IsMinimized", typeof(bool), typeof(SandRibbon), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static void SetIsMinimized(DependencyObject element, bool value)
        {
            element.SetValue(IsMinimizedProperty, value);
        }
    }
}

// Stand-in for Divelements.SandRibbon.RibbonPopup: a popup opened by a ribbon control (a drop-down or an
// overflow), and the lookup of the popup that holds an element.
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Divelements.SandRibbon
{
    public class RibbonPopup : Popup
    {
        /// <summary>
        /// The ribbon popup whose content holds the element (the element itself when it is one), or
        /// null. Walks up the logical tree, and the visual tree where an element has no logical parent.
        /// </summary>
        public static RibbonPopup GetPopup(FrameworkElement element)
        {
            DependencyObject current = element;
            while (current != null)
            {
                var popup = current as RibbonPopup;
                if (popup != null)
                {
                    return popup;
                }

                var parent = LogicalTreeHelper.GetParent(current);
                if (parent == null && (current is Visual || current is Visual3D))
                {
                    parent = VisualTreeHelper.GetParent(current);
                }

                current = parent;
            }

            return null;
        }
    }
}

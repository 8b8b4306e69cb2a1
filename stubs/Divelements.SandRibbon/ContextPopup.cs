// Stand-in for Divelements.SandRibbon.ContextPopup: the context menu of a ribbon, a popup listing its items
// (menus) that opens under the mouse beside the element it is launched for and closes when an entry is
// clicked. An element's own context popup is held in the attached property Popup.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Divelements.SandRibbon
{
    public class ContextPopup : Popup
    {
        public static readonly DependencyProperty PopupProperty =
            DependencyProperty.RegisterAttached("Popup", typeof(ContextPopup), typeof(ContextPopup), new FrameworkPropertyMetadata(null));

        private readonly ItemsControl m_ItemsHost;

        public ContextPopup()
        {
            m_ItemsHost = new ItemsControl { Focusable = false };
            m_ItemsHost.AddHandler(System.Windows.Controls.MenuItem.ClickEvent, new RoutedEventHandler((s, e) => IsOpen = false));
            Child = new Border
            {
                Background = SystemColors.MenuBrush,
                BorderBrush = SystemColors.ActiveBorderBrush,
                BorderThickness = new Thickness(1),
                Child = m_ItemsHost
            };
            StaysOpen = false;
        }

        public ItemCollection Items
        {
            get { return m_ItemsHost.Items; }
        }

        /// <summary>
        /// The element's own context popup, or null.
        /// </summary>
        public static ContextPopup GetPopup(UIElement element)
        {
            return (ContextPopup)element.GetValue(PopupProperty);
        }

        /// <summary>
        /// Opens the popup at the mouse beside the element; with focusFirstItem the keyboard focus goes to
        /// the first entry. Returns whether the popup is open.
        /// </summary>
        internal bool Launch(UIElement justifyElement, bool focusFirstItem)
        {
            if (justifyElement == null || Items.Count == 0)
            {
                return false;
            }

            PlacementTarget = justifyElement;
            Placement = PlacementMode.MousePoint;
            IsOpen = true;
            if (IsOpen && focusFirstItem)
            {
                m_ItemsHost.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
            }

            return IsOpen;
        }
    }
}

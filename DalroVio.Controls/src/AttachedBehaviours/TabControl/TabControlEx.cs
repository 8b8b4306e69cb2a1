/*
 * Locks a TabControl onto one tab without disabling its content. Turning ForceSelectedIndex on
 * hooks a key handler and a selection handler, and ForcedSelectedIndex names the tab to keep. Any
 * selection change that lands elsewhere is undone by writing the forced index back to
 * SelectedIndex. Ctrl+Tab, Ctrl+Shift+Tab, and arrow, Home or End keys on a tab header are
 * swallowed before the control acts on them. Turning the lock off unhooks both handlers.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedBehaviours.TabControl
{
    /// <summary>
    /// Link: https://stackoverflow.com/questions/961558/disable-tabcontrol-without-disabling-its-children
    /// </summary>
    public static class TabControlEx
    {
        /// <summary>
        /// The change callback subscribes or unsubscribes the handlers; the default false leaves
        /// the TabControl untouched.
        /// </summary>
        public static readonly DependencyProperty ForceSelectedIndexProperty =
    DependencyProperty.RegisterAttached(
        "ForceSelectedIndex",
        typeof(bool),
        typeof(TabControlEx),
        new PropertyMetadata(false, onForceSelectedIndexChanged)
    );

        /// <summary>
        /// Default -1 means no tab, so forcing with the default resets every selection to -1 and
        /// leaves no tab selected.
        /// </summary>
        public static readonly DependencyProperty ForcedSelectedIndexProperty =
            DependencyProperty.RegisterAttached(
                "ForcedSelectedIndex",
                typeof(int),
                typeof(TabControlEx),
                new PropertyMetadata(-1, onForcedSelectedIndexChanged)
            );

        /// <summary>
        /// Marks tab-switching keys handled in the preview phase so the TabControl never changes
        /// tabs by keyboard; other keys pass through.
        /// </summary>
        private static void Tb_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Modifiers is compared with == so a chord with extra modifiers, such as Ctrl+Alt+Tab,
            // does not match.
            if (e.KeyboardDevice.Modifiers == ModifierKeys.Control && e.Key == Key.Tab)
            {
                e.Handled = true;
            }
            else if (e.KeyboardDevice.Modifiers == (ModifierKeys.Control | ModifierKeys.Shift) && e.Key == Key.Tab)
            {
                e.Handled = true;
            }
            else if ((e.Key == Key.Left || e.Key == Key.Right || e.Key == Key.Home || e.Key == Key.End) && e.OriginalSource is TabItem)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// SelectionChanged also bubbles up from selectors in the tab content, but only the
        /// TabControl's own SelectedIndex is checked, so those events pass unless the tab index has
        /// moved.
        /// </summary>
        private static void Tb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!(sender is System.Windows.Controls.TabControl tb))
                return;

            int forcedSelectedTabIndex = GetForcedSelectedIndex(tb);
            if (tb.SelectedIndex != forcedSelectedTabIndex)
            {
                e.Handled = true;
                // Writing the index raises SelectionChanged again; that nested call finds the
                // indices equal and returns, so it does not loop.
                tb.SelectedIndex = forcedSelectedTabIndex;
            }
        }

        /// <summary>
        /// With forcing off, the new index is only stored; switching forcing on later does not move
        /// the selection, and the next SelectionChanged applies it.
        /// </summary>
        private static void onForcedSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is System.Windows.Controls.TabControl tb))
                return;

            if (GetForceSelectedIndex(tb))
                tb.SelectedIndex = (int)e.NewValue;
        }

        private static void onForceSelectedIndexChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is System.Windows.Controls.TabControl tb))
                return;

            if ((bool)e.NewValue)
            {
                tb.PreviewKeyDown += Tb_PreviewKeyDown;
                tb.SelectionChanged += Tb_SelectionChanged;
            }
            else
            {
                tb.PreviewKeyDown -= Tb_PreviewKeyDown;
                tb.SelectionChanged -= Tb_SelectionChanged;
            }
        }


        public static int GetForcedSelectedIndex(System.Windows.Controls.TabControl element)
        {
            return (int)element.GetValue(ForcedSelectedIndexProperty);
        }

        public static bool GetForceSelectedIndex(System.Windows.Controls.TabControl element)
        {
            return (bool)element.GetValue(ForceSelectedIndexProperty);
        }

        public static void SetForcedSelectedIndex(System.Windows.Controls.TabControl element, int value)
        {
            element.SetValue(ForcedSelectedIndexProperty, value);
        }

        public static void SetForceSelectedIndex(System.Windows.Controls.TabControl element, bool value)
        {
            element.SetValue(ForceSelectedIndexProperty, value);
        }
    }
}

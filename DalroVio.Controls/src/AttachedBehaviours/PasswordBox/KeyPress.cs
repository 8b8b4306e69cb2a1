/*
 * Setting AldaliaOnEnter to true on a PasswordBox subscribes a KeyDown handler, and setting it
 * back to false unsubscribes it. While the handler is attached, an Enter press asks the box to
 * move keyboard focus to the next element. Other element types are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedBehaviours.PasswordBox
{
    /// <summary>
    /// Attached behaviour for PasswordBox: with AldaliaOnEnter set, Enter moves keyboard focus to
    /// the next element in tab order.
    /// </summary>
    public static class KeyPress
    {
        static void OnKeyDown(object sender, KeyEventArgs e)
        {
            // Senders that are not PasswordBoxes are ignored.
            var passwordBox = sender as System.Windows.Controls.PasswordBox;
            if (passwordBox == null)
                return;

            // The property is read again at key time, so focus moves only while its current value
            // is true. e.Handled is left unset, so the Enter key event keeps routing to other
            // handlers.
            if (e.Key == Key.Enter && GetAldaliaOnEnter(passwordBox))
                passwordBox.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
        }

        public static readonly DependencyProperty AldaliaOnEnterProperty =
            DependencyProperty.RegisterAttached("AldaliaOnEnter", typeof(bool), typeof(KeyPress),
                new UIPropertyMetadata(false, OnAldaliaOnEnterChanged));

        static void OnAldaliaOnEnterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var passBox = d as System.Windows.Controls.PasswordBox;
            if (passBox == null)
                return;

            // WPF calls this callback only when the value actually changes, so repeated sets of
            // true do not stack duplicate handlers.
            if ((bool)e.NewValue)
            {
                passBox.KeyDown += OnKeyDown;
                return;
            }

            passBox.KeyDown -= OnKeyDown;
        }

        [AttachedPropertyBrowsableForType(typeof(System.Windows.Controls.PasswordBox))]
        public static bool GetAldaliaOnEnter(System.Windows.Controls.PasswordBox passBox)
        {
            return (bool)passBox.GetValue(AldaliaOnEnterProperty);
        }

        public static void SetAldaliaOnEnter(System.Windows.Controls.PasswordBox passBox, bool value)
        {
            passBox.SetValue(AldaliaOnEnterProperty, value);
        }
    }
}

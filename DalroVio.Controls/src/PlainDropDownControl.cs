using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DalroVio.Controls
{
    /// <summary>
    /// Drop-down list with no chrome of its own: shows <see cref="Placeholder"/> while nothing is chosen,
    /// raises routed <see cref="DropDownOpened"/>/<see cref="DropDownClosed"/> events, opens from the keyboard
    /// (Down, Enter, F4) only when <see cref="IsKeyboardOpenEnabled"/> and lets a value be typed in after Insert when
    /// <see cref="IsManualInsertKeyboardShortcutEnabled"/>.
    /// </summary>
    public class PlainDropDownControl : ComboBox
    {
        public static readonly DependencyProperty PlaceholderProperty = DependencyProperty.Register(
            "Placeholder", typeof(string), typeof(PlainDropDownControl), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty IsKeyboardOpenEnabledProperty = DependencyProperty.Register(
            "IsKeyboardOpenEnabled", typeof(bool), typeof(PlainDropDownControl), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty IsManualInsertKeyboardShortcutEnabledProperty = DependencyProperty.Register(
            "IsManualInsertKeyboardShortcutEnabled", typeof(bool), typeof(PlainDropDownControl), new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty DropDownWidthProperty = DependencyProperty.Register(
            "DropDownWidth", typeof(double), typeof(PlainDropDownControl), new FrameworkPropertyMetadata(double.NaN));

        public static readonly RoutedEvent DropDownOpenedEvent = EventManager.RegisterRoutedEvent(
            "DropDownOpened", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PlainDropDownControl));

        public static readonly RoutedEvent DropDownClosedEvent = EventManager.RegisterRoutedEvent(
            "DropDownClosed", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PlainDropDownControl));

        static PlainDropDownControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlainDropDownControl), new FrameworkPropertyMetadata(typeof(PlainDropDownControl)));
        }

        public string Placeholder
        {
            get { return (string)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        public bool IsKeyboardOpenEnabled
        {
            get { return (bool)GetValue(IsKeyboardOpenEnabledProperty); }
            set { SetValue(IsKeyboardOpenEnabledProperty, value); }
        }

        public bool IsManualInsertKeyboardShortcutEnabled
        {
            get { return (bool)GetValue(IsManualInsertKeyboardShortcutEnabledProperty); }
            set { SetValue(IsManualInsertKeyboardShortcutEnabledProperty, value); }
        }

        /// <summary>
        /// Width of the dropped list; NaN ("Auto") sizes it to its items.
        /// </summary>
        [TypeConverter(typeof(LengthConverter))]
        public double DropDownWidth
        {
            get { return (double)GetValue(DropDownWidthProperty); }
            set { SetValue(DropDownWidthProperty, value); }
        }

        public new event RoutedEventHandler DropDownOpened
        {
            add { AddHandler(DropDownOpenedEvent, value); }
            remove { RemoveHandler(DropDownOpenedEvent, value); }
        }

        public new event RoutedEventHandler DropDownClosed
        {
            add { AddHandler(DropDownClosedEvent, value); }
            remove { RemoveHandler(DropDownClosedEvent, value); }
        }

        protected override void OnDropDownOpened(System.EventArgs e)
        {
            base.OnDropDownOpened(e);
            RaiseEvent(new RoutedEventArgs(DropDownOpenedEvent, this));
        }

        protected override void OnDropDownClosed(System.EventArgs e)
        {
            base.OnDropDownClosed(e);
            // A value typed in manually ends with the list.
            if (IsManualInsertKeyboardShortcutEnabled && IsEditable)
                IsEditable = false;
            RaiseEvent(new RoutedEventArgs(DropDownClosedEvent, this));
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (IsManualInsertKeyboardShortcutEnabled && e.Key == Key.Insert)
            {
                IsEditable = !IsEditable;
                e.Handled = true;
                return;
            }

            if (!IsDropDownOpen)
            {
                var isComboOpenKey = e.Key == Key.F4 || (e.Key == Key.System && e.SystemKey == Key.Down);
                if (IsKeyboardOpenEnabled && (isComboOpenKey || e.Key == Key.Down || e.Key == Key.Enter))
                {
                    IsDropDownOpen = true;
                    e.Handled = true;
                    return;
                }
                if (!IsKeyboardOpenEnabled && isComboOpenKey)
                {
                    // Without keyboard opening the list opens by mouse only.
                    e.Handled = true;
                    return;
                }
            }

            base.OnPreviewKeyDown(e);
        }
    }
}

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace DalroVio.Controls
{
    /// <summary>
    /// A control whose content drops down under it: a click on the control opens or closes it,
    /// Escape or moving the focus elsewhere closes it.
    /// </summary>
    public class DropDownControl : ContentControl
    {
        public static readonly DependencyProperty IsDropDownOpenProperty = DependencyProperty.Register(
            "IsDropDownOpen", typeof(bool), typeof(DropDownControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        static DropDownControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(DropDownControl), new FrameworkPropertyMetadata(typeof(DropDownControl)));
        }

        public bool IsDropDownOpen
        {
            get { return (bool)GetValue(IsDropDownOpenProperty); }
            set { SetValue(IsDropDownOpenProperty, value); }
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            // Clicks inside the dropped content are the content's own.
            var content = Content as Visual;
            var source = e.OriginalSource as DependencyObject;
            if (e.Handled || (content != null && source != null && (ReferenceEquals(content, source) || content.IsAncestorOf(source))))
            {
                return;
            }

            IsDropDownOpen = !IsDropDownOpen;
            e.Handled = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Escape && IsDropDownOpen)
            {
                IsDropDownOpen = false;
                e.Handled = true;
            }

            base.OnPreviewKeyDown(e);
        }

        protected override void OnIsKeyboardFocusWithinChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnIsKeyboardFocusWithinChanged(e);

            if (!(bool)e.NewValue)
            {
                IsDropDownOpen = false;
            }
        }
    }
}

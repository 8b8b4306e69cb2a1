/*
 * Adds a bool IsEmphasized dependency property to a WPF radio button and lets the user toggle it
 * by dragging vertically while holding the left mouse button. Pressing the button records the
 * start point and checks the button. Each later move with the button still held compares the
 * pointer's height with that start point. Releasing clears the start point. Every change of
 * IsEmphasized raises a bubbling Emphasized or Unemphasized routed event.
 */
namespace DalroVio.Controls
{
    using System.Windows;
    using System.Windows.Input;

    public class EmphasizedRadioButton : System.Windows.Controls.RadioButton
    {
        public static readonly RoutedEvent EmphasizedEvent = EventManager.RegisterRoutedEvent("Emphasized", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EmphasizedRadioButton));
        public static readonly RoutedEvent UnemphasizedEvent = EventManager.RegisterRoutedEvent("Unemphasized", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(EmphasizedRadioButton));
        /// <summary>
        /// WPF runs OnIsEmphasizedPropertyChanged only when the effective value actually changes,
        /// so setting the same value again raises no event.
        /// </summary>
        public static readonly DependencyProperty IsEmphasizedProperty = DependencyProperty.Register("IsEmphasized", typeof(bool), typeof(EmphasizedRadioButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.AffectsRender, OnIsEmphasizedPropertyChanged));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register("IsReadOnly", typeof(bool), typeof(EmphasizedRadioButton), new FrameworkPropertyMetadata(false));
        /// <summary>
        /// Holds the pointer position of the current left-button press, relative to this control;
        /// it is null when no press is in progress.
        /// </summary>
        private System.Nullable<Point> m_DragStartPoint;

        static EmphasizedRadioButton()
        {
            // Makes theme style lookup use this type's own default style instead of the base
            // RadioButton style.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(EmphasizedRadioButton), new FrameworkPropertyMetadata(typeof(EmphasizedRadioButton)));
        }

        private static void OnIsEmphasizedPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var emphasizedRadioButton = (EmphasizedRadioButton)obj;
            // The new value picks the event: true raises Emphasized, false raises Unemphasized,
            // with this control as the source.
            if ((bool)e.NewValue)
            {
                emphasizedRadioButton.RaiseEvent(new RoutedEventArgs(EmphasizedEvent, emphasizedRadioButton));
            }
            else
            {
                emphasizedRadioButton.RaiseEvent(new RoutedEventArgs(UnemphasizedEvent, emphasizedRadioButton));
            }
        }

        public event RoutedEventHandler Emphasized
        {
            add
            {
                AddHandler(EmphasizedEvent, value);
            }
            remove
            {
                RemoveHandler(EmphasizedEvent, value);
            }
        }

        public event RoutedEventHandler Unemphasized
        {
            add
            {
                AddHandler(UnemphasizedEvent, value);
            }
            remove
            {
                RemoveHandler(UnemphasizedEvent, value);
            }
        }

        public bool IsEmphasized
        {
            get { return (bool)GetValue(IsEmphasizedProperty); }
            set { SetValue(IsEmphasizedProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            // Stored before the base handler runs, so OnMouseMove has a reference point for the
            // whole drag.
            m_DragStartPoint = Mouse.GetPosition(this);
            // IsReadOnly is not checked here; it gates only the drag in OnMouseMove.
            IsChecked = true;
            base.OnMouseLeftButtonDown(e);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            // Clearing the point after the base handler stops later moves from changing emphasis
            // until the next press.
            m_DragStartPoint = null;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // Drags are ignored unless this control saw the press and the control is enabled and
            // not read-only.
            if (e.LeftButton == MouseButtonState.Pressed && m_DragStartPoint != null && !IsReadOnly && IsEnabled)
            {
                Point position = Mouse.GetPosition(this);
                double verticalDistance = position.Y - m_DragStartPoint.Value.Y;

                // Distance is always measured from the original press, not the last move; for
                // example, a press at Y=50 and a pointer at Y=40 gives -10, which acts once it
                // exceeds the system drag threshold.
                if (System.Math.Abs(verticalDistance) > SystemParameters.MinimumVerticalDragDistance)
                {
                    // Upward movement (negative distance) sets true and downward sets false, so
                    // dragging back below the start point within the same press unemphasizes.
                    IsEmphasized = verticalDistance < 0;
                }
            }
        }
    }
}

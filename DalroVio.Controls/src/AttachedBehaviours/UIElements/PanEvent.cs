using System.Windows;
using System.Windows.Input;

namespace DalroVio.Controls.AttachedBehaviours.UIElements
{
    /// <summary>
    /// Attached pan events of an element: pressing the left mouse button on it raises
    /// <see cref="PanStartedEvent"/>, and each move while the button is held raises
    /// <see cref="PannedEvent"/> with the distance moved since the pan started (in the element's
    /// pixels), so a handler can work from what it kept when the pan started. Adding the first
    /// handler hooks the element's mouse events.
    /// </summary>
    public static class PanEvent
    {
        /// <summary>The distance, in pixels, the mouse moved since the pan started.</summary>
        public class PanEventArgs : RoutedEventArgs
        {
            public PanEventArgs(RoutedEvent routedEvent, object source, double deltaX, double deltaY)
                : base(routedEvent, source)
            {
                DeltaX = deltaX;
                DeltaY = deltaY;
            }

            public double DeltaX { get; }

            public double DeltaY { get; }
        }

        public delegate void PanEventHandler(object sender, PanEventArgs e);

        public static readonly RoutedEvent PanStartedEvent = EventManager.RegisterRoutedEvent(
            "PanStarted", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(PanEvent));

        public static readonly RoutedEvent PannedEvent = EventManager.RegisterRoutedEvent(
            "Panned", RoutingStrategy.Bubble, typeof(PanEventHandler), typeof(PanEvent));

        /// <summary>The mouse position where the pan in progress started; unset while no pan runs.</summary>
        private static readonly DependencyProperty StartPositionProperty = DependencyProperty.RegisterAttached(
            "StartPosition", typeof(Point?), typeof(PanEvent), new PropertyMetadata(null));

        private static readonly DependencyProperty IsHookedProperty = DependencyProperty.RegisterAttached(
            "IsHooked", typeof(bool), typeof(PanEvent), new PropertyMetadata(false));

        public static void AddPanStartedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }

            hook(element);
            element.AddHandler(PanStartedEvent, handler);
        }

        public static void RemovePanStartedHandler(DependencyObject d, RoutedEventHandler handler)
        {
            (d as UIElement)?.RemoveHandler(PanStartedEvent, handler);
        }

        public static void AddPannedHandler(DependencyObject d, PanEventHandler handler)
        {
            var element = d as UIElement;
            if (element == null)
            {
                return;
            }

            hook(element);
            element.AddHandler(PannedEvent, handler);
        }

        public static void RemovePannedHandler(DependencyObject d, PanEventHandler handler)
        {
            (d as UIElement)?.RemoveHandler(PannedEvent, handler);
        }

        private static void hook(UIElement element)
        {
            if ((bool)element.GetValue(IsHookedProperty))
            {
                return;
            }

            element.SetValue(IsHookedProperty, true);
            element.MouseLeftButtonDown += element_MouseLeftButtonDown;
            element.MouseMove += element_MouseMove;
            element.MouseLeftButtonUp += element_MouseLeftButtonUp;
            element.LostMouseCapture += element_LostMouseCapture;
        }

        private static void element_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            var element = (UIElement)sender;
            if (!element.CaptureMouse())
            {
                return;
            }

            element.SetValue(StartPositionProperty, e.GetPosition(element));
            element.RaiseEvent(new RoutedEventArgs(PanStartedEvent, element));
        }

        private static void element_MouseMove(object sender, MouseEventArgs e)
        {
            var element = (UIElement)sender;
            var start = (Point?)element.GetValue(StartPositionProperty);
            if (start == null || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            var position = e.GetPosition(element);
            element.RaiseEvent(new PanEventArgs(PannedEvent, element, position.X - start.Value.X, position.Y - start.Value.Y));
        }

        private static void element_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ((UIElement)sender).ReleaseMouseCapture();
        }

        private static void element_LostMouseCapture(object sender, MouseEventArgs e)
        {
            ((UIElement)sender).ClearValue(StartPositionProperty);
        }
    }
}

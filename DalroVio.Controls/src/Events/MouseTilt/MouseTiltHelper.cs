using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DalroVio.Extensions;
using DalroVio.Windows;
using DalroVio.Windows.Extensions;
using VisualTreeHelper = DalroVio.Windows.VisualTreeHelper;

namespace DalroVio.Controls.Events.MouseTilt
{
    using UIElement = System.Windows.UIElement;

    /// <summary>
    /// This class helps us listening to mouse tilt left and right.
    /// </summary>
    public static class MouseTiltHelper
    {
        #region Public Fields

        /// <summary>
        /// This is an attached property to use in order to signal to this class
        /// that we are interesting in capturing mouse tilt events.
        /// </summary>
        public static readonly DependencyProperty ListenForMouseTiltProperty = DependencyProperty.RegisterAttached("ListenForMouseTilt",
                                                                                          typeof (bool),
                                                                                          typeof (MouseTiltHelper),
                                                                                          new PropertyMetadata(false));

        /// <summary>
        /// Raised when the user uses the mouse tilt feature.
        /// </summary>
        public static readonly RoutedEvent MouseTiltEvent =
            EventManager.RegisterRoutedEvent("MouseTilt",
                                             RoutingStrategy.Direct,
                                             typeof (MouseTiltEventHandler),
                                             typeof (MouseTiltHelper));

        /// <summary>
        /// Microsoft code : A vertical mouse wheel was tilted or a horizontal mouse wheel was rotated. The low-order word of the wParam 
        /// parameter is a set of bit flags that indicate the state of the SHIFT and CTRL keys and of the mouse buttons. The high-order word 
        /// indicates the distance the wheel has been rotated. The coordinates in lParam are screen coordinates. When a vertical mouse wheel
        /// has been used, a mouse wheel has dimensions of 120 units (WHEEL_DELTA), indicating that the mouse wheel has rotated up if it contains positive 
        /// value or down if it contains negative value. Because of the high resolution mouse wheels, a rotation of one notch (WHEEL_DELTA/120) does not necessarily mean that 
        /// the message was sent because the user has rotated mouse wheel. The user can use mouse software to eliminate large movement of high resolution mouse wheel or increment 
        /// the movement of each message by the number of valid rotations. I.e., each normal click in the software might add 120 units for normal mouse wheels.If High-resolution 
        /// wheel reports all messages of sub-notches, then you would get 4 messages of WHEEL_DELTA/4. Or software can collect sub notches until a multiple of WHEEL_DELTA is reached 
        /// and add value as normal 120 units even for high-resolution wheels. A horizontal mouse wheel is typically a tilting of the mouse wheel to the left or right.
        /// </summary>
        private const Int32 WM_MOUSEHWHEEL = 0x020E;

        #endregion Public Fields

        #region Private Methods

        private static UIElement findListenerUnderPointer()
        {
            // DirectlyOver is null when the pointer is over no element of this application, and
            // then nothing is raised.
            var source = Mouse.DirectlyOver as DependencyObject;
            if(source == null) return null;
            return VisualTreeHelper.FindUp<UIElement>(source, x => x.IsEnabled && GetListenForMouseTilt(x))
                                   .FirstOrDefault();
        }

        private static MouseState getCurrentMouseState(UIElement relativeTo)
        {
            // The flags are rebuilt from WPF's input state to match what the message path reads
            // from wParam; keys other than Shift and Control are not recorded.
            var buttons = default(VirtualKeys);

            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Shift))
                buttons |= VirtualKeys.MK_SHIFT;

            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control))
                buttons |= VirtualKeys.MK_CONTROL;

            if (Mouse.LeftButton == MouseButtonState.Pressed)
                buttons |= VirtualKeys.MK_LBUTTON;

            if (Mouse.MiddleButton == MouseButtonState.Pressed)
                buttons |= VirtualKeys.MK_MBUTTON;

            if (Mouse.RightButton == MouseButtonState.Pressed)
                buttons |= VirtualKeys.MK_RBUTTON;

            if (Mouse.XButton1 == MouseButtonState.Pressed)
                buttons |= VirtualKeys.MK_XBUTTON1;

            if (Mouse.XButton2 == MouseButtonState.Pressed)
                buttons |= VirtualKeys.MK_XBUTTON2;

            // The position is converted to screen coordinates so it matches what the message path
            // reads from lParam.
            return new MouseState(new ButtonsStates(buttons), 
                                  relativeTo.PointToScreen(Mouse.GetPosition(relativeTo)));
        }

        /// <summary>
        /// For wParam 0x00780008 the high word is 0x0078 (120, one notch) and the low word is
        /// 0x0008 (MK_CONTROL).
        /// </summary>
        private static Int32 getDelta(IntPtr wParam)
        {
            return wParam.GetHighWord();
        }

        private static VirtualKeys getMouseButtonState(IntPtr wParam)
        {
            return (VirtualKeys)wParam.GetLowWord();
        }

        /// <summary>
        /// lParam holds screen coordinates, so the point is not relative to any element.
        /// </summary>
        private static Point getMousePosition(IntPtr lParam)
        {
            var x = lParam.GetLowWord();
            var y = lParam.GetHighWord();
            return new Point(x, y);
        }

        private static void raiseMouseTilt(IntPtr windowHwnd, IntPtr wParam, IntPtr lParam)
        {
            // A handle that does not map to a Window drops the message without raising anything.
            if (!windowHwnd.TryGetWindow(out var sender))
                return;

            var amount = getDelta(wParam);
            var virtualKeys = getMouseButtonState(wParam);
            var mousePosition = getMousePosition(lParam);
            var buttonsStates = new ButtonsStates(virtualKeys);

            RaiseMouseTilt(sender, amount, new MouseState(buttonsStates, mousePosition));
        }

        #endregion Private Methods

        #region Internal Enums

        /// <summary>
        /// These values are the flag bits of the low word of wParam, so the cast from that word
        /// relies on them staying as they are.
        /// </summary>
        [Flags]
        internal enum VirtualKeys
        {
            MK_CONTROL = 0x0008,

            MK_LBUTTON = 0x0001,

            MK_MBUTTON = 0x0010,

            MK_RBUTTON = 0x0002,

            MK_SHIFT = 0x0004,

            MK_XBUTTON1 = 0x0020,

            MK_XBUTTON2 = 0x0040
        }

        #endregion Internal Enums

        #region Internal Methods

        /// <summary>
        /// Only WM_MOUSEHWHEEL is acted on; every other message returns zero and leaves handled as
        /// it came in.
        /// </summary>
        internal static IntPtr Hook(IntPtr windowHwnd, Int32 msg, IntPtr wParam, IntPtr lParam, ref Boolean handled)
        {
            if (msg == WM_MOUSEHWHEEL)
            {
                raiseMouseTilt(windowHwnd, wParam, lParam);
                // A nonzero result is returned for every tilt message, whether or not a window or
                // listener was found.
                return 1;
            }
            return IntPtr.Zero;
        }

        #endregion Internal Methods

        #region Public Methods

        /// <summary>
        /// This is used to control mouse wheel events (used by <see cref="MouseTiltBehavior"/>).
        /// </summary>
        public static void AddMouseTiltHandler(DependencyObject element, MouseTiltEventHandler handler)
        {
            // Elements that are not UIElements are ignored and get no handler.
            if (!(element is UIElement uiElement)) return;
            uiElement.AddHandler(MouseTiltEvent, handler);
        }

        /// <summary>
        /// Check if the UIelement is listening for mouse tilt.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <returns></returns>
        public static Boolean GetListenForMouseTilt(DependencyObject dependencyObject)
        {
            return (Boolean)dependencyObject.GetValue(ListenForMouseTiltProperty);
        }

        /// <summary>
        /// Call this in order to notify UIElement of mouse tilt.
        /// </summary>
        /// <param name="sender">The window that sent the notification.</param>
        /// <param name="delta">The mouse wheel delta.</param>
        /// <param name="mouseState">The mouse state.</param>
        public static void RaiseMouseTilt(Window sender, Int32 delta, MouseState mouseState)
        {
            // IsMouseOver is also true for ancestors of the element under the pointer, so nested
            // opted-in elements each get the event. The list is built in full before any event is
            // raised.
            var listeners = VisualTreeHelper.FindChildren<UIElement>(sender, x =>  x.IsEnabled && 
                                                                                    x.IsMouseOver && 
                                                                                    GetListenForMouseTilt(x))
                                                                                    .ToList();

            // The event uses direct routing, so each listener gets its own raise and args object
            // rather than one bubbling event.
            foreach (var listener in listeners)
                listener.RaiseEvent(new MouseTiltEventArgs(MouseTiltEvent, delta, mouseState) {Source = sender});
        }

        public static void RaiseMouseTiltUnderPointer(Int32 delta)
        {
            // Unlike RaiseMouseTilt, only the nearest enabled opted-in element, walking up from
            // the one under the pointer, is notified.
            var uiElement = findListenerUnderPointer();

            if (uiElement == null)
                return;

            uiElement.RaiseEvent(new MouseTiltEventArgs(MouseTiltEvent, delta, getCurrentMouseState(uiElement)) { Source = uiElement });
        }

        public static void RemoveMouseTiltHandler(DependencyObject element, MouseTiltEventHandler handler)
        {
            // Elements that are not UIElements are ignored, matching AddMouseTiltHandler.
            if (!(element is UIElement uiElement)) return;
            uiElement.RemoveHandler(MouseTiltEvent, handler);
        }

        /// <summary>
        /// Call this method to tell <see cref="MouseTiltHelper"/> that we want to listen for mouse tilt events.
        /// </summary>
        /// <param name="dependencyObject"></param>
        /// <param name="value"></param>
        public static void SetListenForMouseTilt(DependencyObject dependencyObject, Boolean value)
        {
            dependencyObject.SetValue(ListenForMouseTiltProperty, value);
        }

        #endregion Public Methods
    }
}

/*
 * Routed event arguments that carry an integer Delta and the MouseState given at construction,
 * neither of which changes afterwards.
 */
using System.Windows;

namespace DalroVio.Controls.Events.MouseTilt;

public class MouseTiltEventArgs : RoutedEventArgs
{
    public int Delta { get; private set; }
    public MouseState MouseState { get; private set; }

    public MouseTiltEventArgs(RoutedEvent routedEvent, int delta, MouseState mouseState) : base(routedEvent)
    {
        Delta = delta;
        MouseState = mouseState;
    }
}

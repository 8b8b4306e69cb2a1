/*
 * Pairs the button and key state with the pointer position as one read-only snapshot that only
 * this assembly can build.
 */
using System.Windows;

namespace DalroVio.Controls.Events.MouseTilt;

public class MouseState
{
    public ButtonsStates ButtonsStates { get; private set; }
    public Point Position { get; private set; }

    internal MouseState(ButtonsStates buttonsStates, Point position)
    {
        Position = position;
        ButtonsStates = buttonsStates;
    }
}

/*
 * Turns a modifier-key mask into one boolean per key or mouse button and renders the set as text.
 * The constructor tests each of the seven flags on its own, so any combination can be true at
 * once. The properties are set only in the constructor.
 */
using System.Windows;

namespace DalroVio.Controls.Events.MouseTilt;

public class ButtonsStates
{
    public bool ShiftDown { get; private set; }
    public bool LeftMouseDown { get; private set; }
    public bool RightMouseDown { get; private set; }
    public bool MiddleMouseDown { get; private set; }
    public bool CtrlDown { get; private set; }
    public bool FirstXButtonDown { get; private set; }
    public bool SecondXButtonDown { get; private set; }

    /// <summary>
    /// Internal, so only code in this assembly builds instances from a raw VirtualKeys mask.
    /// </summary>
    internal ButtonsStates(MouseTiltHelper.VirtualKeys keys)
    {
        ShiftDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_SHIFT);
        LeftMouseDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_LBUTTON);
        RightMouseDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_RBUTTON);
        MiddleMouseDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_MBUTTON);
        CtrlDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_CONTROL);
        FirstXButtonDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_XBUTTON1);
        SecondXButtonDown = keys.HasFlag(MouseTiltHelper.VirtualKeys.MK_XBUTTON2);
    }

    public override string ToString()
    {
        string value = "";

        if (ShiftDown)
            value += "ShiftDown ";

        if (LeftMouseDown)
            value += "LeftMouseDown ";

        if (RightMouseDown)
            value += "RightMouseDown ";

        if (MiddleMouseDown)
            value += "MiddleMouseDown ";

        if (CtrlDown)
            value += "CtrlDown ";

        if (FirstXButtonDown)
            value += "FirstXButtonDown ";

        if (SecondXButtonDown)
            value += "SecondXButtonDown ";

        // With no flags set, the string stays empty and "None" is returned. Otherwise the trailing
        // space is trimmed, so Shift with the left button gives "ShiftDown LeftMouseDown".
        if (!string.IsNullOrWhiteSpace(value))
            return value.Trim();

        return "None";
    }
}

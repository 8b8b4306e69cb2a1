namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 WINDOWINFO: window and client rectangles in screen pixels, styles and activation state.
/// </summary>
internal struct WINDOWINFO
{
    public int cbSize;

    public RECT rcWindow;

    public RECT rcClient;

    public uint dwStyle;

    public uint dwExStyle;

    public uint dwWindowStatus;

    public uint cxWindowBorders;

    public uint cyWindowBorders;

    public ushort atomWindowType;

    public ushort wCreatorVersion;
}

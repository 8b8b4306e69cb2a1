/*
 * Win32-style rectangle holding a PixelRect's four edge coordinates; Right and Bottom are edges,
 * not sizes.
 */
using Avalonia;

namespace CynoNor.Xpf.WinApiShim;

internal struct RECT
{
    public RECT(PixelRect r)
    {
        Left = r.X;
        Top = r.Y;
        Right = r.Right;
        Bottom = r.Bottom;
    }

    public int Left;

    public int Top;

    public int Right;

    public int Bottom;
}

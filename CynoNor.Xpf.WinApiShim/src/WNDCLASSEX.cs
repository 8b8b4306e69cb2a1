namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 WNDCLASSEXW: a window class as passed to RegisterClassExW.
/// </summary>
internal struct WNDCLASSEX
{
    public int cbSize;

    public uint style;

    public nint lpfnWndProc;

    public int cbClsExtra;

    public int cbWndExtra;

    public nint hInstance;

    public nint hIcon;

    public nint hCursor;

    public nint hbrBackground;

    public nint lpszMenuName;

    public nint lpszClassName;

    public nint hIconSm;
}

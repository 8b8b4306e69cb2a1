namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 TRACKMOUSEEVENT: which window to track for mouse leave/hover.
/// </summary>
internal struct TRACKMOUSEEVENT
{
    public int cbSize;

    public uint dwFlags;

    public nint hwndTrack;

    public uint dwHoverTime;
}

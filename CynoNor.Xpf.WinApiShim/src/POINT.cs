namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 POINT: a screen or client position in pixels.
/// </summary>
internal struct POINT
{
    public int x;

    public int y;
}

namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// DWM MARGINS: how far the frame is extended into the client area on each side.
/// </summary>
internal struct MARGINS
{
    public int cxLeftWidth;

    public int cxRightWidth;

    public int cyTopHeight;

    public int cyBottomHeight;
}

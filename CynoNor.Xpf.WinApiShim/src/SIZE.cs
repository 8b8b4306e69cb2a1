namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 SIZE: an extent in logical units.
/// </summary>
internal struct SIZE
{
    public int cx;

    public int cy;
}

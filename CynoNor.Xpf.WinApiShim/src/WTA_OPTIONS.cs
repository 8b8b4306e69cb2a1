namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Theme attribute options of SetWindowThemeAttribute: the flags and the mask saying which flags count.
/// </summary>
internal struct WTA_OPTIONS
{
    public uint dwFlags;

    public uint dwMask;
}

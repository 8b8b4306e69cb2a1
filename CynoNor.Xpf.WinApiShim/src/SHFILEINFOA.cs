namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 SHFILEINFOA: file icon and type information with ANSI strings.
/// </summary>
internal unsafe struct SHFILEINFOA
{
    public nint hIcon;

    public int iIcon;

    public uint dwAttributes;

    public fixed byte szDisplayName[260];

    public fixed byte szTypeName[80];
}

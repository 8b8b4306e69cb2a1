namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// Win32 SHFILEINFOW: file icon and type information with wide strings.
/// </summary>
internal unsafe struct SHFILEINFOW
{
    public nint hIcon;

    public int iIcon;

    public uint dwAttributes;

    public fixed char szDisplayName[260];

    public fixed char szTypeName[80];
}

namespace CynoNor.Xpf.WinApiShim;

/// <summary>
/// RTL_OSVERSIONINFOW as filled by RtlGetVersion: OS version numbers and the service-pack text.
/// </summary>
internal unsafe struct RTL_OSVERSIONINFOW
{
    public uint DwOSVersionInfoSize;

    public uint DwMajorVersion;

    public uint DwMinorVersion;

    public uint DwBuildNumber;

    public uint DwPlatformId;

    public fixed char SzCSDVersion[128];
}

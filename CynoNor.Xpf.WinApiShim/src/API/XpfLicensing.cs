using System;

namespace CynoNor.Xpf.WinApiShim.API;

/// <summary>
/// Licence check of the commercial XPF runtime the shim runs on. No XPF licence is available to
/// this build, so the check refuses every call and the shim is never enabled.
/// </summary>
internal static class XpfLicensing
{
    public static void VerifyXpfApiShimLicense()
    {
        throw new InvalidOperationException("No valid Avalonia XPF licence was found: the Win32 API shim cannot be enabled.");
    }
}

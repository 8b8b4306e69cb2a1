using System.Runtime.InteropServices;

namespace DalroVio.Compressing.SevenZip.Linux;

/// <summary>
/// Entry point that SevenZipHelper looks up by name in this assembly: gives the path of the 7-Zip
/// executable deployed next to the application for the running Linux architecture.
/// </summary>
public static class Loader
{
    public static string GetExePath()
    {
        // Example: an x64 process gives "<app>/7zip/linux-x64/7za".
        var runtimeIdentifier = "linux-" + RuntimeInformation.ProcessArchitecture.ToString().ToLowerInvariant();

        return SevenZipDeployment.GetExecutablePath(runtimeIdentifier, "7za");
    }
}

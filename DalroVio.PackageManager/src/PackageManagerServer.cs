/*
 * Finds the highest available version of a package at or above a minimum version and downloads it,
 * yielding the downloaded file path. The synchronous wrapper runs the async path through
 * SafeGetResult and reports success only when the returned path is not blank. The async path logs
 * any exception and returns null instead of throwing, so failures reach callers as a null or blank
 * path.
 */
using DalroVio.Diagnostics.Logging;
using DalroVio.Extensions;
using DalroVio.Versioning;
using DalroVio.WebSDK.PackageManager;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;

namespace DalroVio.PackageManager
{
    public static class PackageManagerServer
    {
        public static bool DownloadPackage(string id, Version minVersion, [MaybeNullWhen(false)] out string downloadedFilePath)
        {
            downloadedFilePath = DalroVio.Extensions.TaskExtensions.SafeGetResult(() => DownloadPackageAsync(id, minVersion));
            return !string.IsNullOrWhiteSpace(downloadedFilePath);
        }

        public static async Task<string> DownloadPackageAsync(string id, Version minVersion)
        {
            try
            {
                var versions = await PackagesClient.Istance.FindVersionsByPackage(id, minVersion, VersionHandler.GlobalVersion);
                if (versions == null || versions.Count == 0)
                    return null;

                // Max finds the highest version value, then the first entry holding that value is
                // chosen; if several entries share it, the earliest in the list wins.
                var maxVersionNumber = versions.Max(x => x.Version);
                var maxVersion = versions.FirstOrDefault(x => x.Version == maxVersionNumber);

                if (maxVersion is null)
                    return null;

                return await PackagesClient.Istance.DownloadVersion(maxVersion.PackageVersionId);
            }
            catch (Exception fe)
            {
                LogManager.WriteError(fe.GetLogMessage());
            }
            return null;
        }
    }
}

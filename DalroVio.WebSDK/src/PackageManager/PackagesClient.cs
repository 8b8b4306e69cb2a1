using DalroVio.WebSDK.PackageManager.Models;

namespace DalroVio.WebSDK.PackageManager;

/// <summary>
/// Client of the cloud package store, where the application finds and downloads new versions of
/// its packages.
/// </summary>
public class PackagesClient : BaseClient
{
    private const string PACKAGES_ENDPOINT = "https://packages.example/api/";
    // {0}: package id, {1}: lowest version wanted, {2}: version of the application that installs it
    private const string FIND_VERSIONS_ENDPOINT = $"{PACKAGES_ENDPOINT}packages/{{0}}/versions?minVersion={{1}}&clientVersion={{2}}";
    // {0}: package version id
    private const string DOWNLOAD_VERSION_ENDPOINT = $"{PACKAGES_ENDPOINT}versions/{{0}}/download";

    private static PackagesClient? m_istance;

    public static PackagesClient Istance => m_istance ??= new();

    private PackagesClient()
    {
    }

    /// <summary>
    /// The versions of package <paramref name="id"/> from <paramref name="minVersion"/> up that
    /// the application at <paramref name="clientVersion"/> can install; null when the store
    /// cannot be reached or answers with no readable list.
    /// </summary>
    public async Task<List<PackageVersion>?> FindVersionsByPackage(string id, Version minVersion, Version clientVersion)
    {
        return await TryGet<List<PackageVersion>>(string.Format(FIND_VERSIONS_ENDPOINT, Uri.EscapeDataString(id), minVersion, clientVersion));
    }

    /// <summary>
    /// Downloads the package file of a version into a temporary file and gives its path; null when
    /// the download fails or the store refuses it (the error reply is not kept as a package).
    /// </summary>
    public async Task<string?> DownloadVersion(Guid packageVersionId)
    {
        var path = await TryDownload(string.Format(DOWNLOAD_VERSION_ENDPOINT, packageVersionId));
        if (path == null || LastResponse is { IsSuccessStatusCode: true })
            return path;

        File.Delete(path);
        return null;
    }
}

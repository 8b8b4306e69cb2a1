using DalroVio.WebSDK.OEM.Models;

namespace DalroVio.WebSDK.OEM;

/// <summary>
/// Client of the OEM cloud's file store, where a vendor's custom models and logo are kept in sync with
/// the local copies (DalroVio.ArmoniaProMan.Common's synchronizable files). The routes are named after the methods (the sources do
/// not give the service's API); the address comes from the setting ARMONIA_OEM_URL.
/// </summary>
public class OemClient : BaseClient
{
    /// <summary>
    /// Name of the setting that holds the service's address
    /// </summary>
    public const string SERVICE_URL_VARIABLE = "ARMONIA_OEM_URL";

    private const string DEFAULT_SERVICE_URL = "http://127.0.0.1:5182/api/oem/";
    // {0}: company id
    private const string UPLOAD_FILE_ROUTE = "companies/{0}/files";
    // {0}: file id
    private const string FILE_ROUTE = "files/{0}";
    // {0}: file id
    private const string DOWNLOAD_FILE_ROUTE = "files/{0}/download";

    private static OemClient? m_istance;

    public static OemClient Istance => m_istance ??= new();

    /// <summary>
    /// Address of the OEM service, ending with a slash
    /// </summary>
    public static string ServiceUrl { get; set; } = Environment.GetEnvironmentVariable(SERVICE_URL_VARIABLE) ?? DEFAULT_SERVICE_URL;

    private OemClient()
    {
    }

    /// <summary>
    /// Uploads a file for the company with its form entries (identifier, type, software version...);
    /// gives the stored file's record, or null when the upload fails.
    /// </summary>
    public async Task<Models.File?> UploadFile(Guid companyId, string path, Dictionary<string, string> entries)
    {
        return await TryUpload<Models.File>(ServiceUrl + string.Format(UPLOAD_FILE_ROUTE, companyId), path, entries);
    }

    /// <summary>
    /// Downloads a stored file into a temporary file and gives its path; null when the download fails
    /// or the service refuses it (the error reply is not kept as the file).
    /// </summary>
    public async Task<string?> DownloadFile(Guid fileId)
    {
        var path = await TryDownload(ServiceUrl + string.Format(DOWNLOAD_FILE_ROUTE, fileId));
        if (path == null || LastResponse is { IsSuccessStatusCode: true })
            return path;

        System.IO.File.Delete(path);
        return null;
    }

    /// <summary>
    /// Deletes a stored file; false when the service does not.
    /// </summary>
    public async Task<bool> DeleteFile(Guid fileId)
    {
        return await TryDelete(ServiceUrl + string.Format(FILE_ROUTE, fileId));
    }
}

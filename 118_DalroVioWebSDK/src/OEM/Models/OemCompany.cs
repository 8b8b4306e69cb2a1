namespace DalroVio.WebSDK.OEM.Models;

/// <summary>
/// The OEM manufacturer a workspace's company is: its manufacturer code names the vendor's folders and
/// files, and prefixes its custom models' ids.
/// </summary>
public class OemCompany
{
    /// <summary>
    /// The code that names the vendor's folders and files
    /// </summary>
    public string? ManufacturerCode { get; set; }

    /// <summary>
    /// The code as shown, which prefixes the ids of the vendor's custom models
    /// </summary>
    public string? ManufacturerCodeDisplayed { get; set; }
}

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

    /// <summary>
    /// The options granted to the company's users, as a mask of <see cref="Enums.UserOptions"/>
    /// </summary>
    public long UserOptions { get; set; }

    /// <summary>
    /// True when every bit of <paramref name="option"/> is granted
    /// </summary>
    public bool IsOptionEnabled(Enums.UserOptions option)
    {
        return (UserOptions & (long)option) == (long)option;
    }
}

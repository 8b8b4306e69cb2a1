using System.Xml.Serialization;

namespace DalroVio.PrivateSecurity.OemLicense;

/// <summary>
/// The licence of an OEM vendor, as the vendor data service verified it: the vendor's code and name with
/// the activation data the service returned. It is stored as an XML file in the licence directory.
/// </summary>
public class OemLicense
{
    /// <summary>
    /// The vendor code, entered as hexadecimal
    /// </summary>
    public long VendorCode { get; set; }

    /// <summary>
    /// The vendor code as the service receives it: at least eight upper-case hex digits ("a1f" gives
    /// "00000A1F")
    /// </summary>
    [XmlIgnore]
    public string VendorCodeHex => string.Format("{0:X8}", VendorCode);

    public string VendorName { get; set; }

    public string ActivationCode { get; set; }

    public long UserOptions { get; set; }

    public int UserType { get; set; }
}

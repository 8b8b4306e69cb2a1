using System.Xml;
using System.Xml.Serialization;

namespace DalroVio.PrivateSecurity.OemLicense;

/// <summary>
/// Keeps the OEM vendor licences of this installation: one XML file for each vendor, named after its
/// vendor code, in the licence directory. A licence file brought in from elsewhere is accepted only
/// when the licence service confirms that it is active.
/// </summary>
public class LicenceManager
{
    #region | Fields & Constants |

    /// <summary>
    /// Extension of the licence files
    /// </summary>
    public const string LICENCE_EXTENSION = ".lic";

    private static readonly XmlSerializer m_serializer = new XmlSerializer(typeof(OemLicense));
    private static readonly object m_instanceSync = new object();
    private static LicenceManager m_instance;

    #endregion

    #region | Properties |

    public static LicenceManager Instance
    {
        get
        {
            lock (m_instanceSync)
            {
                return m_instance ??= new LicenceManager();
            }
        }
    }

    /// <summary>
    /// Folder of the saved licences (the user's local application data unless set)
    /// </summary>
    public string LicenceDirectory { get; set; }

    /// <summary>
    /// Asks the licence service whether a licence is active; set by the program that reaches the
    /// service. While none is set, no licence file is accepted.
    /// </summary>
    public Func<OemLicense, bool> ActivationCheck { get; set; }

    #endregion

    private LicenceManager()
    {
        LicenceDirectory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DalroVio", "Licences");
    }

    #region | Methods |

    /// <summary>
    /// Writes the licence into <paramref name="directory"/> as {VendorCodeHex}.lic, replacing the
    /// vendor's earlier licence.
    /// </summary>
    public static void SaveVendor(OemLicense licence, string directory)
    {
        Directory.CreateDirectory(directory);
        using var writer = XmlWriter.Create(Path.Combine(directory, licence.VendorCodeHex + LICENCE_EXTENSION), new XmlWriterSettings { Indent = true });
        m_serializer.Serialize(writer, licence);
    }

    /// <summary>
    /// Reads a licence file and, once the licence service has confirmed that it is active, saves it in the
    /// licence directory. A file that cannot be read as a licence, or a licence the service does not
    /// confirm (or that cannot be checked), gives false and no licence.
    /// </summary>
    public bool TryImportLicenseFile(string path, out OemLicense licence)
    {
        licence = null;

        OemLicense read;
        try
        {
            using var reader = XmlReader.Create(path);
            read = (OemLicense)m_serializer.Deserialize(reader);
        }
        catch (Exception)
        {
            return false;
        }

        var check = ActivationCheck;
        try
        {
            if (read == null || check == null || !check(read))
                return false;
        }
        catch (Exception)
        {
            return false;
        }

        SaveVendor(read, LicenceDirectory);
        licence = read;
        return true;
    }

    #endregion
}

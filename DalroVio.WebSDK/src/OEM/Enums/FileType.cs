namespace DalroVio.WebSDK.OEM.Enums;

/// <summary>
/// Kinds of files kept in the OEM cloud's store (sent by name; values not given by the sources).
/// </summary>
public enum FileType
{
    AmplifierModel,
    OemLogo
}

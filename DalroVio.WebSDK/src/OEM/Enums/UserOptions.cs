namespace DalroVio.WebSDK.OEM.Enums;

/// <summary>
/// The options an OEM company's users are granted (the company's UserOptions bit mask, as the
/// vendor data service sends it; bits not given by the sources: one each, in the order the
/// callers meet them).
/// </summary>
[System.Flags]
public enum UserOptions : long
{
    None = 0,
    EditManufacturerDsp = 1 << 0,
    EditManufacturerDspEntities = 1 << 1,
    EditManufacturerEquillibrium = 1 << 2
}

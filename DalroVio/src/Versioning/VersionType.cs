namespace DalroVio.Versioning;

/// <summary>
/// The kind of build an application or a firmware was released as. Names that callers spell in
/// more than one way share one value.
/// </summary>
public enum VersionType
{
    Release = 0,
    Released = Release,
    Official = Release,
    Public = Release,
    Stable = Release,
    Final = Release,
    Standard,
    Latest,
    ReleaseCandidate,
    RC = ReleaseCandidate,
    Rc = ReleaseCandidate,
    Beta,
    BETA = Beta,
    Alpha,
    ALPHA = Alpha,
    Development,
    Debug,
    Test,
    Update,
    Minimal,
    Core,
    Designer,
    Director,
    Arc,
    Web,
    WS,
    H_Plus,
    Dxw,
    Transformer,
    DSP,
    BCKP,
    FLX_1_2,
    FirmwareStable,
    FirmwareSpecial,
    /// <summary>
    /// The early-access firmware channel (DalroVio.Audio.Models.PhysicalControls's Verso and views host models read the lab feed for it).
    /// </summary>
    EarlyAccess,
}

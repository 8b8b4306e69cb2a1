namespace DalroVio.Audio.Common;

/// <summary>
/// Define the network port (mode) identifiers
/// </summary>
public static class ConstantsPortModes {
    /// <summary>
    /// The only active network port is A
    /// </summary>
    public const string SWITCHED = "Switched";

    /// <summary>
    /// The only active network port is SQ
    /// </summary>
    public const string SWITCHED_SQ = "SwitchedSQ";

    /// <summary>
    /// The only active network port is S
    /// </summary>
    public const string SWITCHED_S = "SwitchedS";

    /// <summary>
    /// Same network over A and S for redundancy
    /// </summary>
    public const string REDUNDANT = "Redundant";

    /// <summary>
    /// Independent networks over A and S, no redundancy
    /// </summary>
    public const string SPLIT = "Split";

    /// <summary>
    /// Network port mode unknown
    /// </summary>
    public const string UNKNOWN = "UNKOWN";
}

namespace DalroVio.Audio.Common;

/// <summary>
/// Contains all the states of the dip switch
/// </summary>
public enum DipSwitch {
    /// <summary>
    /// Low imepedance selected
    /// </summary>
    Low_Z = 0,

    /// <summary>
    /// 70V output selected
    /// </summary>
    High_Z_70V = 1,

    /// <summary>
    /// 100V output selected
    /// </summary>
    High_Z_100V = 2,
    Disconnected,
    LineOut
}

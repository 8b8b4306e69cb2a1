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
    LineOut,

    // The names the Canali-series models give the three switch positions (first, second, third = Low_Z,
    // High_Z_70V, High_Z_100V), as their per-position limits show
    DIP_0 = Low_Z,
    DIP_1 = High_Z_70V,
    DIP_2 = High_Z_100V,
    First = Low_Z,
    Second = High_Z_70V,
    Bridge = High_Z_100V,
    ThirdHardware = High_Z_100V,
    Peak = Low_Z,
    Rms = High_Z_70V,
    Hybrid_Hybrid_Peak = High_Z_100V,
    Off = Low_Z,
    On1 = High_Z_70V,
    On2 = High_Z_100V,
    Five1 = Low_Z,
    Nine16 = High_Z_70V,
    All = High_Z_100V,
    Zero = Low_Z,
    One = High_Z_70V,
    Two = High_Z_100V,
    WORK_SETUP_1 = Low_Z,
    WORK_SETUP_2 = High_Z_70V,
    WORK_SETUP_3 = High_Z_100V,
    OFF = Low_Z,
    ON = High_Z_70V,
    ConfRJ45 = High_Z_100V,
    Out1 = Low_Z,
    Out2 = High_Z_70V,
    Cap1 = High_Z_100V,
    SW2_1 = Low_Z,
    SW2_2 = High_Z_70V,
    SW2_3 = High_Z_100V,
    SW1 = Low_Z,
    SW2 = High_Z_70V,
    SW3 = High_Z_100V,
    A = Low_Z,
    B = High_Z_70V,
    C = High_Z_100V,
    DS1 = Low_Z,
    DS2 = High_Z_70V,
    DS3 = High_Z_100V,
    OptA = Low_Z,
    OptB = High_Z_70V,
    OptC = High_Z_100V,
    Position0 = Low_Z,
    Position1 = High_Z_70V,
    Position2 = High_Z_100V,
    Switch_OFF = Low_Z,
    Switch_ON = High_Z_70V,
    Switch_Third_Position = High_Z_100V,
    DipSwitch0 = Low_Z,
    DipSwitch1 = High_Z_70V,
    DipSwitch2 = High_Z_100V,
    Dip0 = Low_Z,
    Dip1 = High_Z_70V,
    Dip2 = High_Z_100V,
    Four = Low_Z,
    Five = High_Z_70V,
    Six = High_Z_100V
}

namespace DalroVio.Audio.Common.Components;

/// <summary>
/// This enum defines a possible detail of the object state
/// </summary>
public enum StateDetailsEnum {
    /// <summary>
    /// Object enable/disable state
    /// </summary>
    Enable,

    /// <summary>
    /// Object eq enable/disable state, Manipulator
    /// </summary>
    EqEnable,

    /// <summary>
    /// Object mute state
    /// </summary>
    Mute,

    /// <summary>
    /// Object gain
    /// </summary>
    Gain,

    /// <summary>
    /// Object Identity Node
    /// </summary>
    IdentityNode,

    /// <summary>
    /// Object Delay
    /// </summary>
    Delay,

    /// <summary>
    /// Object Polarity
    /// </summary>
    Polarity,

    /// <summary>
    /// Object Flags
    /// </summary>
    Flags,

    /// <summary>
    /// Object Frequency
    /// </summary>
    Frequency,

    /// <summary>
    /// Object Slope
    /// </summary>
    Slope,

    /// <summary>
    /// Object Name
    /// </summary>
    Name,

    /// <summary>
    /// Object Locking
    /// </summary>
    Locking,

    /// <summary>
    /// Object Locking Area
    /// </summary>
    LockingArea,

    /// <summary>
    /// Object Locking Code
    /// </summary>
    LockingCode,

    /// <summary>
    /// Graph On/Off
    /// </summary>
    OnOff,

    /// <summary>
    /// Object String
    /// </summary>
    String,

    /// <summary>
    /// Serial number
    /// </summary>
    SerialNumber,

    /// <summary>
    /// Number of input channels
    /// </summary>
    NumberOfChannels,

    /// <summary>
    /// Destination shading
    /// </summary>
    Shading,

    /// <summary>
    /// Absolute range of a measured value
    /// </summary>
    AbsoluteRange,
    AlarmThreshold,
    LowPassFrequency,
    LowShelvingFreq,
    RmsOutputLevel,

    // Ids DalroVio.Audio.Models.Ipal's IPAL wrapper and limiters register (values not given by the sources).
    OhmsCm,
    ThermalModMinMax,
    Password,
    LockPassword,
    LockingType,
    PasswordProtected,

    // DalroVio.Audio.Models.Groups's group models: the group input-equalizer gain (value not given by the sources).
    BasicGroupInputEqualizerGainState,

    // Ids DalroVio.Audio.Models.PhysicalControls's physical controls (install-sys servers, Verso, views host) register and look up (values not given by
    // the sources).
    StringName,
    NAME,
    ProductInfo,
    ModelDescription,
    Part_Number,
    IsConfigurationModePossible,

    // Ids DalroVio.Audio.Models.SourceEntity's source models register (values not given by the sources).
    SourceSignalLevel,
    SourceMuted,
}



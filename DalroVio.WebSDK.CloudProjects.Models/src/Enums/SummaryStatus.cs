namespace DalroVio.WebSDK.CloudProjects.Enums;

/// <summary>
/// Specifies the status of the device summary. It is equivalent to the alarms of the connected rack.
/// </summary>
public enum SummaryStatus
{
    /// <summary>
    /// Values group by thousand: under 1000 are operating states, 1000s are warnings, 2000s are
    /// alarms, each 10 apart.
    /// </summary>
    Ready = 10,

    AllOutputMuted = 20,

    Standby = 30,

    MainsWarning = 1000,

    HighTemperature = 1010,

    PowerRedundancyWarning = 1020,

    DSPLoadWarning = 1030,

    BackupFailed = 1040,

    NoMains = 2000,

    LoadAlarm = 2010,

    OverTemperature = 2020,

    MainsAlarm = 2030,

    OutputHwFault = 2040,

    HwFault = 2050,

    Offline = 2060,

    DSPLoadAlarm = 2070,

    ShortCircuit = 2080,

    HFProtection = 2090,

    InputPilotTone = 2100,

    OutputPilotTone = 2110,

    NominalImpedance = 2120,

    Damping = 2130,

    Protection = 2140
}

namespace DalroVio.Audio.Common.Flexa.Enums
{
    /// <summary>
    /// Why a channel is muted; NO_MUTE when it is not.
    /// </summary>
    public enum MuteCode
    {
        NO_MUTE,
        MUTE_CODE_NO_LOAD,
        MUTE_CODE_POWER_SUPPLY_OVER_TEMP,
        ShortCircuit,
        ErrorFansMalfunction,
        ErrorInvalidMains,
    }
}

namespace DalroVio.Audio.Common.Windows.Helpers
{
    /// <summary>
    /// The single state a device is shown with: AmplifierStatusHelper picks it from link,
    /// identification, alarm, standby and output-mute state; the status converters map it to a
    /// brush or an icon.
    /// </summary>
    public enum AmplifierStatus
    {
        Virtual,
        Offline,
        Blinking,
        Warning,
        Alarm,
        Standby,
        AllOutputMuted,
        Ready,
        OK,
        Muted,
        CurrentOrVoltageLimitIntervention,
        TemperatureLimitIntervention,
        FanSpeedLimitIntervention,
        LoudspeakersNotReachable,
        AmplifierDesynchronization,
        AnalogInputOverload
    }
}

namespace DalroVio.Audio.Extensions.SystemList.Enum
{
    /// <summary>
    /// The one state a system list row shows for a device; SystemListWrapper picks it by priority
    /// from the device's initialization, link, alarm, temperature and power state.
    /// </summary>
    public enum AmpliStatus
    {
        Ready,
        IsInitializing,
        Virtual,
        Offline,
        Alarm,
        OverTemperature,
        RemoteOff
    }
}

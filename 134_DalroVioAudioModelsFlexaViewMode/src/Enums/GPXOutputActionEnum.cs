namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Action of a GPX pin in output mode. No source gives the values: the members are numbered in
    /// the order their callers first meet them (134's GPX view models, then 086's converters).
    /// </summary>
    public enum GPXOutputActionEnum
    {
        DeviceFault,
        InputMonitoring,
        LoadMonitoring,
        ExternalBlink,
        StandbyActivated
    }
}

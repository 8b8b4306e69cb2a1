namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Action of a GPX pin in output mode. No source gives the values: the members are numbered in
    /// the order their callers first meet them (DalroVio.Audio.Models.Flexa.ViewModels's GPX view models, then DalroVio.Audio.Models.Flexa.Views's converters).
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

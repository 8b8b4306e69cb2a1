namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Mode of a GPX pin as the GPX screen shows it. No source gives the values: the members are
    /// numbered in the order their callers first meet them (DalroVio.Audio.Models.Flexa.ViewModels's GPX view models, then DalroVio.Audio.Models.Flexa.Views's
    /// converters).
    /// </summary>
    public enum GPXInputModeEnum
    {
        Input,
        Output,
        None,
        DC5Volt,
        Ground,
        EXCLUSIVE,
        FaultDetection,
        FiveVDC,
        GPIO
    }
}

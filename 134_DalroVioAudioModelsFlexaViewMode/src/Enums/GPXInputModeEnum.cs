namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Mode of a GPX pin as the GPX screen shows it. No source gives the values: the members are
    /// numbered in the order their callers first meet them (134's GPX view models, then 086's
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

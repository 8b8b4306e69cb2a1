namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Action of a GPX pin in input mode. No source gives the values: the members are numbered in
    /// the order their callers first meet them (134's GPX view models, then 086's converters).
    /// </summary>
    public enum GPXInputActionEnum
    {
        VCA,
        Mute,
        SourceSelection,
        MODIFY,
        Muting,
        MutingPulsed,
        INDEPENDENT,
        PASS
    }
}

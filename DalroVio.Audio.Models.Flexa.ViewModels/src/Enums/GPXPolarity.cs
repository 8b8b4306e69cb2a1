namespace DalroVio.Audio.Models.Flexa.ViewModels.Enums
{
    /// <summary>
    /// Polarity of a GPX pin. No source gives the values. A new pin starts at the default value
    /// and the GPX screen only ever sets Inverted (when the device's polarity flag is set), so the
    /// default (0) is the plain polarity: NormallyClosed, the other member the converters name.
    /// </summary>
    public enum GPXPolarity
    {
        NormallyClosed,
        Inverted
    }
}

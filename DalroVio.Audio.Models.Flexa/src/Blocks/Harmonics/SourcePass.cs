namespace DalroVio.Audio.Models.Flexa.Blocks.Harmonics
{
    /// <summary>
    /// Slope of a harmonic generator's pass filters, in dB per octave (the converter shows the
    /// name without its leading underscore). The members follow the order the sub-harmonic
    /// generator lists them in; no value is given by the sources.
    /// </summary>
    public enum SourcePass
    {
        _6,
        _12,
    }
}

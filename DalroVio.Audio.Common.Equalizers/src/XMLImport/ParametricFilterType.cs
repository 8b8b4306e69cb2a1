namespace DalroVio.Audio.XMLImport
{
    /// <summary>
    /// The biquad types an XML import file names (stored by name).
    /// </summary>
    public enum ParametricFilterType
    {
        TransitionFilter,
        BandPassFilter,
        AllPassFilter,
        PassiveFilter,
        HighShelfFilter,
        Notch,
        LowShelfFilter,
        Parametric
    }
}

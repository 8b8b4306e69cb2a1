namespace DalroVio.Audio.GreyBoxes
{
    /// <summary>
    /// Crossover filter shape. The file stores it as a float that is cast to this enum, so the
    /// numeric codes are fixed: Butterworth 0, Linkwitz-Riley 1, Bessel 2.
    /// </summary>
    public enum XoverFilterType : byte
    {
        ButterWorth = 0,
        LinkwitzRiley = 1,
        Bessel = 2
    }
}

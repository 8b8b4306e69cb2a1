namespace DalroVio.Audio.GreyBoxes
{
    /// <summary>
    /// EQ band filter type. The file stores it as a float that is cast to this enum, so the codes
    /// 0..6 are fixed by the file format: low-pass, high-pass, peaking (bell), 12 dB low shelf,
    /// 12 dB high shelf, 6 dB low shelf (Linkwitz2), 6 dB high shelf (Linkwitz1).
    /// LowShelf and HighShelf are the plain shelves, with no code in the file.
    /// </summary>
    public enum EqBandFilterType : byte
    {
        LowPass = 0,
        HighPass = 1,
        Peaking = 2,
        ParametricLowShelf = 3,
        ParametricHighShelf = 4,
        Linkwitz2 = 5,
        Linkwitz1 = 6,
        LowShelf = 7,
        HighShelf = 8
    }
}

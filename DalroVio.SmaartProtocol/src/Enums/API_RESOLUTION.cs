namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// Frequency resolution of transfer data: narrow band or fractional octave.
    /// </summary>
    public enum API_RESOLUTION
    {
        NarrowBand = 0,
        Oct = 1,
        Third = 2,
        Sixth = 3,
        Twelfth = 4,
        TwentyFourth = 5,
        FortyEighth = 6,
    }
}

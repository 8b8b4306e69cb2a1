namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// Banding of a spectrum measurement.
    /// </summary>
    public enum API_BAND
    {
        None = 0,
        Oct = 1,
        Third = 2,
        Sixth = 3,
        Twelfth = 4,
        TwentyFourth = 5,
        FortyEighth = 6,
    }
}

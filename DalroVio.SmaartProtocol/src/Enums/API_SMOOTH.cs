namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// Fractional-octave smoothing of magnitude or phase.
    /// </summary>
    public enum API_SMOOTH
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

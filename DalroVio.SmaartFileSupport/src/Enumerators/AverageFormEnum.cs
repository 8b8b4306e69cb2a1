namespace DalroVio.SmaartFileSupport.Enumerators
{
    /// <summary>
    /// How the averager of the trace combined its members.
    /// </summary>
    public enum AverageFormEnum
    {
        None = 0,
        dB = 1,
        Power = 2,
        Polar = 3,
        Complex = 4
    }
}

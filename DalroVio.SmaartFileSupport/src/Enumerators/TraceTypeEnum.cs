namespace DalroVio.SmaartFileSupport.Enumerators
{
    /// <summary>
    /// Kind of trace a file holds; spectrum kinds store power magnitude and no phase, transfer
    /// kinds store magnitude, real and imaginary parts and coherence.
    /// </summary>
    public enum TraceTypeEnum
    {
        Transfer = 0,
        TransferAvg = 1,
        Spectrum = 2,
        SpecAvg = 3,
        Short_Term_Power_Spectrum = 4,
        Spectrograph = 5
    }
}

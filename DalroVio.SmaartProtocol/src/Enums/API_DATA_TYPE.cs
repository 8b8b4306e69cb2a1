namespace DalroVio.SmaartProtocol.Enums
{
    /// <summary>
    /// Kind of a data buffer of a measurement reply (bit flags, as SAPI_DATA_TYPE); the API_DATA_*
    /// names are the DAPI spelling, where the frequency axis is called samples.
    /// </summary>
    public enum API_DATA_TYPE
    {
        Freq = 1 << 0,
        Mag = 1 << 1,
        Phs = 1 << 2,
        Coh = 1 << 3,
        GD = 1 << 4,
        API_DATA_SAMPLES = Freq,
        API_DATA_MAG = Mag,
        API_DATA_PHS = Phs,
        API_DATA_COHER = Coh,
    }
}

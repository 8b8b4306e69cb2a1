namespace DalroVio.SmaartProtocol.Dapi.Enums
{
    /// <summary>
    /// The measurements of a pair: the spectra of its measurement and reference channels and the
    /// transfer function between them. Rta and Freq are the names the measurement replies use for
    /// the two spectra.
    /// </summary>
    public enum DAPI_MEAS_ID
    {
        DapiIDMea = 0,
        DapiIDRef = 1,
        DapiIDXfer = 2,
        DapiIDRta = DapiIDMea,
        DapiIDFreq = DapiIDRef,
    }
}

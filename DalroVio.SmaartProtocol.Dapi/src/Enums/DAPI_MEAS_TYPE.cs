namespace DalroVio.SmaartProtocol.Dapi.Enums
{
    /// <summary>
    /// Kind of measurement a setting applies to: magnitude (spectrum) or transfer function.
    /// </summary>
    public enum DAPI_MEAS_TYPE
    {
        API_TYPE_MAG = 0,
        API_TYPE_TF = 1,
    }
}

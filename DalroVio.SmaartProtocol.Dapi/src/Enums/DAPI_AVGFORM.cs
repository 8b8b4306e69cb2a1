namespace DalroVio.SmaartProtocol.Dapi.Enums
{
    /// <summary>
    /// How the members of an average are combined.
    /// </summary>
    public enum DAPI_AVGFORM
    {
        DapiAvgFormDB = 1,
        DapiAvgFormPower = 2,
        DapiAvgFormPolar = 3,
        DapiAvgFormComplex = 4,
    }
}

namespace DalroVio.SmaartProtocol.Sapi.Enums;

/// <summary>
/// How the members of an average are combined.
/// </summary>
public enum SAPI_AVGFORM
{
    SapiAvgFormDB = 1,
    SapiAvgFormPower = 2,
    SapiAvgFormPolar = 3,
    SapiAvgFormComplex = 4,
}

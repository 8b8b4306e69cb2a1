/*
 * Averaging forms numbered from 1, so an unset property holds 0.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_AVGFORM
    {
        SapiAvgFormDB = 1,
        SapiAvgFormPower = 2,
        SapiAvgFormPolar = 3,
        SapiAvgFormComplex = 4,
    }
}

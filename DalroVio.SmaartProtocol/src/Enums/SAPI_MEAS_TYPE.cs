/*
 * Measurement kinds; the averaged values 3 and 12 contain the live bits 1 and 4.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_MEAS_TYPE
    {
        SapiMeasSpec = 1,
        SapiMeasSpecAvg = 3,
        SapiMeasXfer = 4,
        SapiMeasXferAvg = 12,
    }
}

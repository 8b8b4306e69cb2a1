/*
 * Automatic actions, each a distinct single bit: 1, 2 and 4.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_AUTO
    {
        SapiAutoMeasStop = 1,
        SapiAutoMeasStart = 2,
        SapiAutoDelayAccept = 4,
    }
}

/*
 * Off/on value used for measurement, track and coherence-weight state.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_STATE
    {
        SapiStateOff = 0,
        SapiStateOn = 1,
    }
}

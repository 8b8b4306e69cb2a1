/*
 * Group kinds, Spec at 0 and Xfer at 1, so Spec is the default.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    public enum SAPI_GROUP_TYPE
    {
        SapiGroupSpec = 0,
        SapiGroupXfer = 1,
    }
}

namespace DalroVio.SmaartProtocol.Sapi.Enums;

/// <summary>
/// Kind of a measurement group: spectrum or transfer function.
/// </summary>
public enum SAPI_GROUP_TYPE
{
    SapiGroupSpec = 0,
    SapiGroupXfer = 1,
}

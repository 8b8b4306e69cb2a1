namespace DalroVio.SmaartProtocol.Sapi.Enums;

/// <summary>
/// Kind of a measurement: live or averaged, spectrum or transfer function.
/// </summary>
public enum SAPI_MEAS_TYPE
{
    SapiMeasSpec = 1,
    SapiMeasSpecAvg = 3,
    SapiMeasXfer = 4,
    SapiMeasXferAvg = 12,
}

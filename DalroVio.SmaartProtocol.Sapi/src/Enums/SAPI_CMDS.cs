namespace DalroVio.SmaartProtocol.Sapi.Enums;

/// <summary>
/// SAPI command numbers.
/// </summary>
public enum SAPI_CMDS
{
    SapiCmdEcho = 0,
    SapiCmdGetAPIVersions = 1,
    SapiCmdGetSmaartVersion = 2,
    SapiCmdGroupGetNames = 100,
    SapiCmdGroupGetStatus = 101,
    SapiCmdGroupSetCurrent = 102,
    SapiCmdGroupGetCurrent = 103,
    SapiCmdGroupStopAll = 120,
    SapiCmdGroupStartAll = 121,
    SapiCmdMeasStop = 200,
    SapiCmdMeasStart = 201,
    SapiCmdMeasGetStatus = 202,
    SapiCmdMeasGetData = 203,
    SapiCmdAvgSet = 300,
    SapiCmdAvgReset = 301,
    SapiCmdDelaySet = 400,
    SapiCmdDelayFind = 401,
    SapiCmdDelayTrack = 402,
    SapiCmdGeneratorStop = 500,
    SapiCmdGeneratorStart = 501,
    SapiCmdGeneratorSetLevel = 502,
    SapiCmdGeneratorGetStatus = 503,
}

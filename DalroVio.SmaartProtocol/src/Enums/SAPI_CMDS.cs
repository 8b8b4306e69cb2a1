/*
 * Command codes grouped by hundreds: 0 to 2 for echo and version queries, the 100s for measurement
 * groups, the 200s for single measurements, 300s averaging, 400s delay, 500s the generator and 600
 * trace capture. The gaps inside each hundred, such as 104 to 119, hold no command.
 */
namespace DalroVio.SmaartProtocol.Enums
{
    // use these on Command constructor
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
        SapiCmdGroupTrackAllOn = 122,
        SapiCmdGroupTrackAllOff = 123,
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
        SapiCmdTraceCapture = 600,
    }
}

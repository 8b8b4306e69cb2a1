namespace DalroVio.SmaartProtocol.Dapi.Enums
{
    /// <summary>
    /// DAPI command numbers, grouped by hundreds as the SAPI ones: general, pairs, measurements,
    /// averaging, delay, generator.
    /// </summary>
    public enum DAPI_CMDS
    {
        DapiCmdEcho = 0,
        DapiCmdGetAPIVersions = 1,
        DapiCmdPairGetStatus = 101,
        DapiCmdPairGetCurrent = 103,
        DapiCmdMeasStop = 200,
        DapiCmdMeasStart = 201,
        DapiCmdMeasGetInfo = 202,
        DapiCmdMeasGetData = 203,
        DapiCmdAvgSet = 300,
        DapiCmdDelaySet = 400,
        DapiCmdDelayFind = 401,
        DapiCmdDelayTrack = 402,
        DapiCmdGeneratorStop = 500,
        DapiCmdGeneratorStart = 501,
        DapiCmdGeneratorSetLevel = 502,
        DapiCmdGeneratorGetStatus = 503,
    }
}

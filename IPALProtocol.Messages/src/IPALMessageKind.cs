using IPALCommon.ProtocolData;

namespace IPALProtocol
{
    /// <summary>
    /// What a DSP reply answers. The get-all kinds are the parameter blocks asked for with 'C' (the
    /// same codes as IPALParameters.AllParametersType); the other kinds are the DSP command byte a
    /// reply echoes after the board address (the same codes as IPALDspMsgID).
    /// </summary>
    enum IPALMessageKind : byte
    {
        GetParamsChannel = IPALParameters.AllParametersType.Channel,
        GetParamsLimiters = IPALParameters.AllParametersType.Limiter,
        GetParamsEqualizer = IPALParameters.AllParametersType.Equalizer,
        GetParamsGlobal = IPALDspMsgID.GET_DSPPARMS,
        SetParamsGlobal = IPALDspMsgID.SET_DSPPARMS,
        SetParamsAll = IPALDspMsgID.SET_ALLDSPPARMS
    }
}

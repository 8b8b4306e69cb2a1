namespace IPALProtocol
{
    /// <summary>
    /// The DSP command byte a get-all reply echoes after the board address: 'C' (IPALDspMsgID.GET_ALLDSPPARMS)
    /// for every parameter block.
    /// </summary>
    enum IPALMessageType : byte
    {
        Channel = IPALDspMsgID.GET_ALLDSPPARMS
    }
}

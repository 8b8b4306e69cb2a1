namespace IPALProtocol
{
    /// <summary>
    /// The per-item result byte of a DSP set/get reply and of a firmware-update reply, as the replies compare it.
    /// The sources give no values: numbered in the order the replies first meet them.
    /// </summary>
    enum IPALMessageItemNack : byte
    {
        ItemErrorInnerMessageAck,
        ItemErrorInnerMessageNack
    }
}

namespace DalroVio.Audio.Protocols.Adau
{
    /// <summary>
    /// The Adau replies the protocol handler turns into operations; an
    /// <see cref="AdauOperationHandlerAttribute"/> names the one its method handles.
    /// </summary>
    public enum AdauMessageCommand
    {
        GetLockingParameters,
        GetDiscoveryString,
        GetPresetLoadProtection,
        CRCFirmware,
        GetPresetData,
        CRCPreset,
        GetCurrentPresetID,
        GetCurrentPresetName,
        GetName,
        GetSlotLocking,
        SetPresetRawData,
        GetCurrentPresetDT,
        GetMuteSw,
        GetBoardSerial
    }
}

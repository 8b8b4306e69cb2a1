namespace DalroVio.Audio.Common.Interfaces
{
    /// <summary>
    /// Values named Warning still allow the paste; values named Error block it.
    /// </summary>
    public enum CanPasteResult
    {
        PasteOk,
        ErrorGeneric,
        ErrorModelMismatch,
        ErrorGroups,
        WarningLockingWillStorePreset,
        ErrorPresetCantBeStored,

        // Results DalroVio.Audio.Models.Adau's Adau entity returns (values not given by the sources).
        Warning,
        SourceIsLocked,
        TargetAndSourceAreLocked,
        Valid = PasteOk,
        InternalRoutingSafetyTriggered = TargetAndSourceAreLocked + 1,
        Ready = PasteOk,
        ModelsIncompatible = ErrorModelMismatch
    }
}

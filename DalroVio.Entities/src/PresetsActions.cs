namespace DalroVio.Entities
{
    /// <summary>
    /// Preset operations a device family supports.
    /// </summary>
    public enum PresetsActions
    {
        QueryAll,
        StoreNamedPreset,
        Store,
        Load,
        SetAndLoad,

        // Actions the preset manager (056 older, 011 newer) offers; values not given by the sources.
        None,
        Write,
        LockPresets,
        Push,
        Read,
        Change,
        NoAction,
        Restore,
        SingleSlotLocking
    }
}

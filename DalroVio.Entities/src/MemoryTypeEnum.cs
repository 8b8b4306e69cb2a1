namespace DalroVio.Entities
{
    /// <summary>
    /// Kind of memory a preset slot lives in.
    /// </summary>
    public enum MemoryTypeEnum
    {
        Flash,
        EEPROM,
        VOLATILE,
        User,
        SmartCard0,
        Both,
        PRESET,
        Usb,
        ControllerFlash,
        AmplifierFlash,

        // Memories only the ADAU model families have. They are only set and compared in code (never cast,
        // stored or sent), so they are new members after the others, which keep their values.
        List,
        ListFile,
        NoMemory,
        PSeq,
        Persistent,
        SPIFlash,

        // Memories DalroVio.Audio.Models's K amplifiers name (the product memory they poll the preset name from, the
        // second user memory a preset load waits less for); values not given by the sources.
        Product,
        USER2,

        // The factory and user preset memories Armonia.UI.Views's shell looks for before it offers preset
        // management; values not given by the sources.
        FactoryPreset,
        UserPreset,

        // Memories the preset manager (056 older, 011 newer) and preset management (031) compare a
        // slot's memory type with; values not given by the sources.
        DSP4,
        File,
        LockedViewerAccess,
        MEM,
        MemoryCard,
        SnapshotStorage,
        DCellOCPreset,
        ExternalDevice,
        Preset,
        STANDARD,
        External,
        Internal,

        // The look-up-table memory the D-Cell family (132) names for its list-file slot; value not given by the sources.
        Lut,

        // The memory of DalroVio.Audio.Models.QuattroCanaliNonDSP's non-DSP amplifiers' slot, which holds no preset; value not given by the sources.
        Unknow,

        // The on-board speaker-preset memory DalroVio.Audio.Models.Flexa.ViewModels's Flexa screen lists; value not given by the sources.
        OnBoardFpspk,

        // The list and storage memories of the DC Rider (043) and Nota (069) families' slots; values not given by the sources.
        ExternalList,
        Storage,
        NonVolatile,

        // Names the ADAU model families give to the same memories.
        Eeprom = EEPROM,
        Volatile = VOLATILE,

        PresetMemory = PRESET,
        Smartcard = SmartCard0,
        UserMemory = User,

        // The MEZZO family's shared preset storage (057); value not given by the sources.
        SharedPreset
    }
}

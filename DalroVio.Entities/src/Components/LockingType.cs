namespace DalroVio.Entities.Components
{
    /// <summary>
    /// Locking state of a component or of a group of parameters. The device protocols carry it in
    /// two bits, so only the first four values travel to and from the devices; the others are states
    /// the program keeps for containers.
    /// </summary>
    public enum LockingType
    {
        Unlocked = 0,
        Locked = 1,
        Hidden = 2,
        Partial_IO = 3,
        LockedByChild,
        LockedChildrensWaitScanningEvent,

        // Names another version gives to the four device values (declared last, so the names
        // above stay the ones shown in text): not locked; locked but shown; locked and hidden;
        // only a protected area locked, the rest editable.
        NONE = Unlocked,
        Total = Locked,
        Blocked = Hidden,
        ProtectedArea = Partial_IO,
        // Locked and shown, with every edit dropped without a message.
        SilentDrop = Locked,
        // Another version's name for Unlocked (no new device value).
        NotLocked = Unlocked,
        // The setting the Adau locking data gives a part that takes the lock (DalroVio.Audio.Models.Adau AdauBasedModule.LockingSettingsAndEeprom);
        // value not given by the sources, numbered after the last plain member.
        Configurable = LockedChildrensWaitScanningEvent + 1,
        // The name DalroVio.Audio.Models.Fragment's KDSP output equalizer gives to Hidden (locked and hidden).
        LockedMandatory = Hidden,
        // The names DalroVio.Audio.Models.DSP4's DSP4 gives to Hidden (a password hides the setting) and to Locked.
        Password = Hidden,
        Lock = Locked,
        // Locking levels the KDSP models' damping and crossover-preview controls offer (values not given by
        // the sources), and another version's name for Unlocked.
        HardwareOnly = 7,
        All = 8,
        DisplayOnly = 9,
        None = Unlocked,
        // DalroVio.Audio.Models.Ipal's IPAL channel's name for Unlocked.
        NoLock = Unlocked,

        // Names the Flexa V1 handler uses; no source gives their numbers (new values after the largest).
        LockedManual = 10,
        LockedHard = 11,
        LockingHidden = 12,
        ParameterLocking = 13,

        // The locking of a preset that carries none (no advanced locking); no source gives its number.
        NOT_ADVANCED = 14,

        // Locked for configuration, as the workspace's auto-setup converters test it; no source gives its number.
        Configuration = 15,

        // DalroVio.Audio.Models.Flexa's grey-box manager's name for Locked (shown but not editable).
        LockedReadOnly = Locked,

        // Names DalroVio.Audio.Models.Windows.Converters's locking converters use: another version's name for Unlocked, and two lockings no source
        // gives a number for (new values after the largest).
        FullyEnabled = Unlocked,
        DisabledByTensioner = 16,
        DisabledByManager = 17,

        // DalroVio.Audio.Models.Flexa.ViewModels's speaker locking table's name for Unlocked.
        Unlock = Unlocked
    }




}

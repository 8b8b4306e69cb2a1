using System;
using System.ComponentModel;

namespace DalroVio.Audio.Features.PresetManager
{
    /// <summary>
    /// Stored as a byte; the Description text is what is shown for each mode.
    /// </summary>
    public enum PresetSlotLockingMode : byte
    {
        [System.ComponentModel.Description("Group Password Mode")]
        Group,
        [System.ComponentModel.Description("Single Password Mode")]
        Single,
        // The mode DalroVio.Audio.Extensions.PresetManager's preset manager locks in with the shared password; value not given by the
        // sources.
        Auto
    }
}

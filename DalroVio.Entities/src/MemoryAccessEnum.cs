namespace DalroVio.Entities
{
    /// <summary>
    /// Access allowed to a memory slot.
    /// </summary>
    public enum MemoryAccessEnum
    {
        ReadWrite,
        READ_ONLY,

        // Accesses only the ADAU model families (and the preset manager's slot filter) use. They are only set
        // and compared in code (never cast, stored or sent), so they are new members after the others.
        Write,
        Internal,

        // No access: DalroVio.Audio.Models.QuattroCanaliNonDSP's non-DSP amplifiers offer no preset memory; value not given by the sources.
        None,

        // Short names the custom-model families give to the same accesses.
        RW = ReadWrite,
        RO = READ_ONLY,
        R = READ_ONLY,
        RO_Read_Only = READ_ONLY,
        RW_Read_Write = ReadWrite,

        // Names other model families give to read-only access. The enum is only set and compared
        // in code (never stored or sent), so these are aliases of READ_ONLY, like R above.
        Read = READ_ONLY,
        ReadOnly = READ_ONLY,

        // Name the ADAU model families give to read-write access.
        ReadAndWrite = ReadWrite
    }
}

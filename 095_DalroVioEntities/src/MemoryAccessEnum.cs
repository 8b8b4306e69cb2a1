namespace DalroVio.Entities
{
    /// <summary>
    /// Access allowed to a memory slot.
    /// </summary>
    public enum MemoryAccessEnum
    {
        ReadWrite,
        READ_ONLY,

        // Short names the custom-model families give to the same accesses.
        RW = ReadWrite,
        RO = READ_ONLY,
        R = READ_ONLY
    }
}

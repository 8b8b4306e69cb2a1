namespace DalroVio.Diagnostics
{
    public class MemoryInfo
    {
        /// <summary>
        /// Installed physical memory, in bytes.
        /// </summary>
        public ulong TotalPhysicalMemory { get; }

        public MemoryInfo(ulong totalPhysicalMemory)
        {
            TotalPhysicalMemory = totalPhysicalMemory;
        }
    }
}

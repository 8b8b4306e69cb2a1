/*
 * Describes a memory slot by its preset count, memory type, access kind and description, all
 * settable.
 */
namespace DalroVio.Entities
{
    public interface IMemorySlot
    {
        int NumberOfPresets { get; set; }

        MemoryTypeEnum MemoryType { get; set; }

        MemoryAccessEnum MemoryAccess { get; set; }

        string Description { get; set; }
    }
}

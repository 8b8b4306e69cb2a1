/*
 * Exposes a detailed memory area, read-only.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IRawAreaCommand
    {
        MemoryAreaDetailed Area { get; }
    }
}

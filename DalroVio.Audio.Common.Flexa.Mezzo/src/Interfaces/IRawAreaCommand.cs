/*
 * Exposes the memory area that a raw command reads or writes.
 */
using DalroVio.Audio.Common.Flexa.Mezzo.MemoryMap;

namespace DalroVio.Audio.Common.Flexa.Mezzo.Interfaces
{
    public interface IRawAreaCommand
    {
        MainBaseArea Area { get; }
    }
}

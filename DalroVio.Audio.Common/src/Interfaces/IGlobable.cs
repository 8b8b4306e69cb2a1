/*
 * Read-write flag telling whether the item is global.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IGlobable
    {
        bool IsGlobal { get; set; }
    }
}

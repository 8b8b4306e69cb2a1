/*
 * Exposes a read-only flag telling whether the item is active.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IActivableItem
    {
        bool IsItemActive { get; }
    }
}

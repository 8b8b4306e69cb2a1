/*
 * Exposes a damping control made of a factor, an enable flag and a locking state.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideDampingControl
    {
        IDampingControl DampingControl { get; }
    }
}

/*
 * Exposes a read-only availability flag for a channel.
 */
namespace DalroVio.Entities
{
    public interface IRackableChannel
    {
        bool IsAvailable { get; }
    }
}

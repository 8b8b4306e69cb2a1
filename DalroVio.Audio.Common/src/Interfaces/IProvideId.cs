/*
 * Exposes a read-only unsigned numeric identifier.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideId 
    {
        uint MyId { get; }
    }
}

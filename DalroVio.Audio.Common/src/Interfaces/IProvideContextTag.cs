/*
 * Exposes a read-only context tag string.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideContextTag
    {
        string ContextTag { get; }
    }
}

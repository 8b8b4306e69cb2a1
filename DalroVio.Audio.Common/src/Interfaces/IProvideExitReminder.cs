/*
 * Exposes a read-only model reminder string.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideExitReminder
    {
        string ModelReminder { get; }
    }
}

/*
 * Read-write flag telling whether the gain is blocked.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface ICanBlockGain
    {
        bool IsGainBlocked { get; set; }
    }
}

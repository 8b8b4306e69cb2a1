/*
 * Exposes a plain read-only boolean for whole-group mute, with no component wrapper.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideOverallMute
    {
        bool OverallGroupMute { get; }
    }
}

/*
 * Equalization layer exposing its relative index, read-only.
 */
namespace DalroVio.Audio.Common.Interfaces
{
    public interface IEqualizationLayer
    {
        int RelativeIndex { get;  }
    }
}

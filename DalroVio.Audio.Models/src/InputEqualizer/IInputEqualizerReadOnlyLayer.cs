using DalroVio.Audio.Common.Equalizers.Interfaces;

namespace DalroVio.Audio.Models.InputEqualizer
{
    /// <summary>
    /// A read-only input equalizer layer: a layer whose filters mirror its ReferenceLayer's.
    /// The layer views watch its Filters collection.
    /// </summary>
    public interface IInputEqualizerReadOnlyLayer : IReadOnlyLayer
    {
    }
}

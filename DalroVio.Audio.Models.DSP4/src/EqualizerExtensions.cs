using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Components;
using Equalizer = DalroVio.Audio.Models.Equalizers.Equalizer;

namespace DalroVio.Audio.Models.DSP4
{
    /// <summary>
    /// The DSP4 filters read their state details from their layer's equalizer (Layer.Equalizer),
    /// which the layer hands out as IEqualizer although it is always one of the model
    /// equalizers (Equalizer, whose GetStateDetails asks the board's model).
    /// </summary>
    internal static class EqualizerExtensions
    {
        public static T GetStateDetails<T>(this IEqualizer equalizer, StateDescriptor descriptor) where T : IStateDetails
        {
            return ((Equalizer)equalizer).GetStateDetails<T>(descriptor);
        }
    }
}

/*
 * Equalizer bound to one group that supplies a composite point generator and exposes editable
 * gain, delay and polarity components for the whole group.
 */
using DalroVio.Entities;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Entities.Grouping;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.Groups
{
    public interface IGroupEqualizer : IEqualizer, IProvideCompositePointGenerator
    {
        IGroup Group { get; }

        IEditableComponent<double> Gain { get; }
        IEditableComponent<double> Delay { get; }
        IEditableComponent<bool> Polarity { get; }
    }
}

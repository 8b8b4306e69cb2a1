/*
 * An equalizer that also provides a composite point generator, linked to one source entity and
 * carrying its own editable gain.
 */
using DalroVio.Audio.Common.Equalizers;
using DalroVio.Audio.Common.Equalizers.Interfaces;
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Entities.SourceEntities;

public interface ISourceEqualizer : IEqualizer, IProvideCompositePointGenerator
{
    ISourceEntity Source { get; }

    IEditableComponent<double> Gain { get; }
}

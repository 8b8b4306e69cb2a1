/*
 * Exposes an object's features plus child objects of the same kind, so features can be gathered
 * recursively.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Features
{
    public interface IFeatureable
    {
        IEnumerable<IFeatureable> FeatureableChildren { get; }

        FeatureCollection Features { get; }

    }
}

/*
 * A layer of dual raised-cosine shelf filters: Add creates one of a given type, CanAddFilter is a
 * separate check, and Remove returns a bool.
 */
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;
using DalroVio.Audio.Common.Filters.Enums;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface IDualRaisedCosineLayer : ILayer, IProvideCompositePointGenerator
    {
        #region Methods

        IDualRaisedCosineShelfFilter Add(DualRaisedCosineShelfType type);

        bool CanAddFilter(DualRaisedCosineShelfType type);

        bool Remove(IDualRaisedCosineShelfFilter filter);

        #endregion Methods
    }
}

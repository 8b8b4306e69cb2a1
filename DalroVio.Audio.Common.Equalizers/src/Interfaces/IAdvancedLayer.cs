/*
 * A layer with a composite point generator and a read-only Mode; SetMode returns a bool, and
 * CanBeGraphical is a separate query.
 */
using DalroVio.Audio.Common.Equalizers.PointGenerators;
using DalroVio.Entities;
using DalroVio.Entities.Components.Generic;

namespace DalroVio.Audio.Common.Equalizers.Interfaces
{
    public interface IAdvancedLayer : ILayer, IProvideCompositePointGenerator
    {
        #region Properties

        IReadOnlyComponent<LayerMode> Mode { get; }

        #endregion Properties

        #region Methods

        bool CanBeGraphical();

        bool SetMode(LayerMode value);

        #endregion Methods
    }
}

/*
 * Exposes the main polarity wrappers as a read-only list with their count, plus the inherited way
 * count.
 */
using DalroVio.Audio.Common.Wrappers;
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces
{
    public interface IProvideMainPolarity : IProvideWaysCount
    {
        IReadOnlyList<PolarityComponentWrapper> MainPolarities { get; }

        int MainPolaritiesCount { get; }
    }
}

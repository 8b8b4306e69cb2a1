/*
 * Exposes main impedance wrappers and their count, alongside the inherited ways count.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainImpedance : IProvideWaysCount {
        IReadOnlyList<ImpedanceComponentWrapper> MainImpedances { get; }
        int MainImpedancesCount { get; }
    }
}

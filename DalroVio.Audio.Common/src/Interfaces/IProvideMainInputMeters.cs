/*
 * Exposes main input meter wrappers and a count, alongside the inherited ways count.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Common.Interfaces {
    public interface IProvideMainInputMeters : IProvideWaysCount {
        IReadOnlyList<MeterComponentWrapper> MainInputMeters { get; }
        int MainInputMetersCount { get; }
    }
}

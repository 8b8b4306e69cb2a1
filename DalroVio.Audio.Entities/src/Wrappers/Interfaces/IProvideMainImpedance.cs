/*
 * Exposes the main impedance wrappers with their count, and, through IProvideWaysCount, the number
 * of ways as well.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Components;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Wrappers.Interfaces;

public interface IProvideMainImpedance: IProvideWaysCount
{
    IReadOnlyList<ImpedanceComponentWrapper> MainImpedances { get; }

    int MainImpedancesCount { get; }
}

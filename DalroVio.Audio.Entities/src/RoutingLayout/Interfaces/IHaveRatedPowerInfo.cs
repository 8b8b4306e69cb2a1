/*
 * Read-only rated power and impedance, plus tap sets that are each tied to a voltage.
 */
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.RoutingLayout.Interfaces;

public interface IHaveRatedPowerInfo
{
    double Power { get; }

    double Impedance { get; }

    IReadOnlyList<IHaveRatedPowerTapsInfo> Tapses { get; }
}

/*
 * Pairs one RatedPowerTapsVoltage value with a read-only list of numeric tap values.
 */
using DalroVio.Audio.Entities.RoutingLayout.Enums;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.RoutingLayout.Interfaces;

public interface IHaveRatedPowerTapsInfo
{
    RatedPowerTapsVoltage Voltage { get; }

    IReadOnlyList<double> Taps { get; }
}

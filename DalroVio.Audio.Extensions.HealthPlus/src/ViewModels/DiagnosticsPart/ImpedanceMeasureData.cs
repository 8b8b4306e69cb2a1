/*
 * Impedance measurement record that adds a configuration, an optional reference measurement, a
 * single impedance value, and frequency, magnitude and phase curves. It serializes all of them
 * into the base BaseStatus registry.
 */
using DalroVio.Audio.Windows.Speakers;
using DalroVio.Audio.Extensions.HealthPlus.Models.Config;
using DalroVio.Entities;
using System;

#nullable enable

namespace DalroVio.Audio.Extensions.HealthPlus.ViewModels.DiagnosticsPart;

public sealed record class ImpedanceMeasureData(string ItemId, ImpedanceMeasureConfig Config,
    DiagnosticsMeasureResult Result, DateTime TimeStamp,
    ImpedanceMeasureData? Reference, double Impedance,
    double[] Frequencies, double[] Magnitudes, double[] Phases)
    : DiagnosticsMeasureData(ItemId, Result, TimeStamp)
{
    public static ImpedanceMeasureData FromStatus(BaseStatus status)
    {
        GetInfoFromStatus(status, out var id, out var result, out var time);

        // Config is optional in the registry: a missing entry, or one that is not a BaseStatus,
        // falls back to ImpedanceMeasureConfig.Default.
        var config = status.Registry.TryGetValue(nameof(Config), out var s) && s is BaseStatus c
            ? ImpedanceMeasureConfig.FromStatus(c)
            : ImpedanceMeasureConfig.Default;

        // Reference is read recursively, so a chain of references is restored; the null entry
        // GetStatus writes for a missing reference reads back as null.
        var reference = status.Registry.TryGetValue(nameof(Reference), out s) && s is BaseStatus r
            ? FromStatus(r)
            : null;

        return new(id, config, result, time, reference,
            Impedance: (Double)status.Registry[nameof(Impedance)],
            Frequencies: (Double[])status.Registry[nameof(Frequencies)],
            Magnitudes: (Double[])status.Registry[nameof(Magnitudes)],
            Phases: (Double[])status.Registry[nameof(Phases)]);
    }

    public override BaseStatus GetStatus()
    {
        // The base keys are written first, and this record's keys are then added to the same
        // registry, matching the keys FromStatus reads.
        var status = base.GetStatus();

        (status.Registry[nameof(Config)], status.Registry[nameof(Reference)]) = (Config.GetStatus(), Reference?.GetStatus());
        (status.Registry[nameof(Impedance)], status.Registry[nameof(Frequencies)], status.Registry[nameof(Magnitudes)], status.Registry[nameof(Phases)])
            = (Impedance, Frequencies, Magnitudes, Phases);

        return status;
    }
}

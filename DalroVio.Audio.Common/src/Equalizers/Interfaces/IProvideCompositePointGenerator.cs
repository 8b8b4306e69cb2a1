/*
 * Exposes a composite frequency response generator, a method that creates one, and two magnitude
 * and phase modifier functions, each taking two doubles and returning a double.
 */
using System;
using DalroVio.Audio.Common.Equalizers.PointGenerators;

namespace DalroVio.Audio.Common.Equalizers.Interfaces {
    public interface IProvideCompositePointGenerator {
        CompositeFrequencyResponseGenerator FrequencyResponseGenerator { get; }

        CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator();

        Func<double, double, double> MagnitudeModifierFunction { get; }
        Func<double, double, double> PhaseModifierFunction { get; }
    }
}

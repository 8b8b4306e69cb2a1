using System;

namespace DalroVio.Audio.Common.Equalizers {
    /// <summary>
    /// Supplies a composite frequency response plus functions that modify magnitude and phase, each
    /// taking two doubles.
    /// </summary>
    public interface IProvideCompositePointGenerator {
        IProvideChartPointGenerator CustomChartPointProvider { get; set; }

        CompositeFrequencyResponseGenerator FrequencyResponseGenerator { get; }

        CompositeFrequencyResponseGenerator CreateCompositeResponseGenerator();

        Func<double, double, double> MagnitudeModifierFunction { get; }
        Func<double, double, double> PhaseModifierFunction { get; }
    }
}

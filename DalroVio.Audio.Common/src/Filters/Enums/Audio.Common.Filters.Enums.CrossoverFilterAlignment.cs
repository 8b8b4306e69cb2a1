using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums;

/// <summary>
/// No explicit values are given, so members are numbered from 0 by position. Inserting or
/// reordering members shifts the stored numbers.
/// </summary>
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Equalizers.Filters.CrossoverFilterAlignment")]
public enum CrossoverFilterAlignment {
    /// <summary>
    /// Butterworth alignment selection.
    /// </summary>
    [Description("Butterworth")]
    Butterworth,

    /// <summary>
    /// Bessel alignment selection.
    /// </summary>
    [Description("Bessel")]
    Bessel,

    /// <summary>
    /// Linkwitz-Riley alignment selection.
    /// </summary>
    [Description("Linkwitz-Riley")]
    LinkwitzRiley,

    /// <summary>
    /// FIR alignment selection.
    /// </summary>
    [Description("FIR")]
    FIR,

    /// <summary>
    /// Hybrid FIR alignment selection
    /// </summary>
    [Description("Hybrid FIR")]
    HybridFIR,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
    Linkwitz = LinkwitzRiley,
    Linkwitz_Riley = LinkwitzRiley,
    [Description("Linear phase")]
    LinearPhase = 5,
    [Description("Compound linear")]
    CompoundLinear,
    [Description("Class D")]
    ClassD,
    Coma,

    Undefined,
    Inner,

    // Alignments DalroVio.Audio.Models.Fragment's KDSP output equalizer names (values not given by the sources).
    LinkwitzRileyDeadline,
    FIRPreciseDecay,
    HighPassNoFIR,
    LowPassNoFIR,

    // DalroVio.Audio.Models.DSP4's DSP4 crossover names: LINKWITZ_RILEY is LinkwitzRiley; the others are not given by the sources.
    LINKWITZ_RILEY = LinkwitzRiley,
    FIR_LINEAR = LowPassNoFIR + 1,
    FIR_MINIMUM,
    Symmetrical24,
    Symmetrical48,
    Linkwitz_Riley_24,
    Linkwitz_Riley_12,

    // DalroVio.Audio.Models.Ipal's IPAL crossover (values not given by the sources).
    ChebyshevFirstKind,
    Gaussian,

    // Named by DalroVio.Audio.Windows's speaker-configuration check of the Mezzo presets (value not given by the sources).
    MAX,

    // DalroVio.Audio.Models.Flexa's grey-box manager's names: the -3 dB Butterworth, the -6 dB Linkwitz-Riley and the -6 dB aligned-phase (Bessel)
    // alignments.
    ButterworthMinus3Db = Butterworth,
    LinkwitzRileyMinus6Db = LinkwitzRiley,
    AlignedPhaseMinus6Db = Bessel

}



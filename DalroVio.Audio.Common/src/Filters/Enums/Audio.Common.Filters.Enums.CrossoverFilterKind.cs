using System.ComponentModel;
using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Filters.Enums;

/// <summary>
/// Implicit numbering makes HighPass 0 and LowPass 1. Adding members anywhere but the end changes
/// serialized values.
/// </summary>
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Common", "DalroVio.Audio.Common.Equalizers.Filters.CrossoverFilterKind")]
public enum CrossoverFilterKind {
    /// <summary>
    /// High-pass crossover filter selection.
    /// </summary>
    [Description("High-pass")]
    HighPass,
    
    /// <summary>
    /// Low-pass crossover filter selection.
    /// </summary>
    [Description("Low-pass")]
    LowPass,

        // Members the newer equalizer version (061 DalroVio.Audio.Common.Equalizers) names; an alias where it names an existing value.
    HP = HighPass,
    Input = HighPass,
    Output = LowPass,

    // The layer's two crossovers of DalroVio.Audio.Models.Fragment's KDSP output equalizer: the first (General) is the high-pass and the last
    // (LowFrequence) the low-pass, as DalroVio.Audio.Extensions.GreyBoxes's grey-box helper fills them; CrossoverFilter's slot is 1 - Kind.
    General = HighPass,
    LowFrequence = LowPass,

    // The DSP4 layer's two crossovers (094): device index 1 - Kind, XOver1 at device index 0.
    XOver1 = LowPass,
    XOver2 = HighPass

}


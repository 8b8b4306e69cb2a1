using DalroVio.Serialization;

namespace DalroVio.Audio.Common.Enums;

/// <summary>
/// Serialized values depend on these numbers, so they must not change.
/// </summary>
[VersionAgnosticSerializable]
[TypeMigratedFrom("DalroVio.Audio.Models.Flexa", "DalroVio.Audio.Models.Flexa.DanteRoute+DspTapType")]
public enum DspTapType {
    /// <summary>
    /// Explicit values keep stored data readable after members are reordered.
    /// </summary>
    None = 0,
    SourceSelection = 1,
    Matrix = 2,
    Out = 3,
    Source = 4,
    CurrentOut = 5,
    VoltageOut = 6,
    SourceMonoMix = 7,
    Fail,
    Sine,
    ShortCircuit,
    // Taps DalroVio.Audio.Models.SourceEntity's source channels set on shared Dante outputs (values not given by the sources).
    DspInputToOutDisabled,
    DirectDanteInput06ToOut,
}

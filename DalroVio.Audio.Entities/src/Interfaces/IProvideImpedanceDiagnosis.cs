namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// An amplifier output that can measure the impedance of the speaker line on it: start a
  /// diagnosis, wait while it is busy, then read the nominal resistance and the curve (magnitude and
  /// phase per frequency). Raises PropertyChanged for IsImpedanceDiagnosisSupported and
  /// IsImpedanceDiagnosisBusy.
  /// </summary>
  public interface IProvideImpedanceDiagnosis
  {
    bool IsImpedanceDiagnosisSupported { get; }

    bool IsImpedanceDiagnosisBusy { get; }

    /// <summary>Starts a diagnosis; false when the device refused it.</summary>
    bool StartImpedanceDiagnosis();

    /// <summary>
    /// Reads the last diagnosis; false when no result could be read, and the arguments are then
    /// left as they were.
    /// </summary>
    bool GetImpedanceDiagnosisResult(ref double nominalResistance, ref double[] frequencies, ref double[] magnitudes, ref double[] phases);
  }
}

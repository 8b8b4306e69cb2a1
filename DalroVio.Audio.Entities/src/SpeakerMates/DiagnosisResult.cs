namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// One tone of a SpeakerMate diagnosis: the frequency, and the magnitudes (dB) and phases that
  /// the microphone and the line voltage measured at it.
  /// </summary>
  public class DiagnosisResult
  {
    public DiagnosisResult(int frequency, double magnitudeMicrophone, double phaseMicrophone, double magnitudeVoltage, double phaseVoltage)
    {
      Frequency = frequency;
      MagnitudeMicrophone = magnitudeMicrophone;
      PhaseMicrophone = phaseMicrophone;
      MagnitudeVoltage = magnitudeVoltage;
      PhaseVoltage = phaseVoltage;
    }

    public int Frequency { get; }

    public double MagnitudeMicrophone { get; }

    public double PhaseMicrophone { get; }

    public double MagnitudeVoltage { get; }

    public double PhaseVoltage { get; }

    /// <summary>
    /// The microphone magnitude over the voltage magnitude; both are in dB, so it is their difference.
    /// </summary>
    public double MagnitudeRatio => MagnitudeMicrophone - MagnitudeVoltage;
  }
}

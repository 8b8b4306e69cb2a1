namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// One tone that a SpeakerMate generates for a diagnosis: its frequency (Hz) and its gain.
  /// </summary>
  public class DiagnosisTone
  {
    public DiagnosisTone(int frequency, double gain)
    {
      Frequency = frequency;
      Gain = gain;
    }

    public int Frequency { get; }

    public double Gain { get; }
  }
}

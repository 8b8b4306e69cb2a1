using DalroVio.Audio.Entities.RoutingLayout.Interfaces;

namespace DalroVio.Audio.Windows.RoutingLayout
{
  /// <summary>
  /// The pilot-tone blink settings a speaker configuration carries, copied from a speaker's blink
  /// block.
  /// </summary>
  public class SpeakerPilotToneBlinkInfo : IHaveSpeakerPilotToneBlink
  {
    public double Frequency { get; set; }

    public double Gain { get; set; }

    public bool IsSupported { get; set; }

    public void GetSettingsFrom(IHaveSpeakerPilotToneBlink source)
    {
      Frequency = source.Frequency;
      Gain = source.Gain;
      IsSupported = source.IsSupported;
    }
  }
}

using System;

namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// The stored SpeakerMate line-monitoring settings, both voltages as peak values. Changing them
  /// raises SpeakerMateSettingsChanged.
  /// </summary>
  public interface IProvideSpeakerMateSettings
  {
    event EventHandler SpeakerMateSettingsChanged;

    double SpeakerMateCarrierVoltage { get; set; }

    double SpeakerMateMinMeasuredVoltage { get; set; }
  }
}

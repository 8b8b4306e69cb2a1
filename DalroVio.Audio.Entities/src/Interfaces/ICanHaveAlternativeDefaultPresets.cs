/*
 * Extends the single default preset of ICanHaveDefaultPreset with further AudioSystemStatusEntity
 * presets, each looked up by a string key.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface ICanHaveAlternativeDefaultPresets : ICanHaveDefaultPreset
  {
    Dictionary<string, AudioSystemStatusEntity> AlternativeDefaultPresets { get; }
  }
}

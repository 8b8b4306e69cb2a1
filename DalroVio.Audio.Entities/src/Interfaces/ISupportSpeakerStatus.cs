/*
 * Maps an AudioSystemStatusEntity to speaker status values held in a string-to-string dictionary.
 */
using DalroVio.Audio.Entities.Status;
using System.Collections.Generic;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface ISupportSpeakerStatus
  {
    Dictionary<string, string> GetSpeakerStatus(AudioSystemStatusEntity entityStatus);
  }
}

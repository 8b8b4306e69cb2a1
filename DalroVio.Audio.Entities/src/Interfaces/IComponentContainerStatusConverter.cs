/*
 * Turns an AudioSystemStatusEntity into a BaseStatus for a source and destination id pair, which
 * SupportConversion can test beforehand.
 */
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;

namespace DalroVio.Audio.Entities.Interfaces
{
  public interface IComponentContainerStatusConverter
  {
    BaseStatus Convert(AudioSystemStatusEntity entry, string sourceId, string destinationId);
    bool SupportConversion(string sourceId, string destinationId);
  }
}

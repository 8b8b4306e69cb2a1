using DalroVio.Entities;
using DalroVio.Entities.Firmware;
using DalroVio.Interfaces;

namespace DalroVio.Audio.Entities.SpeakerMates
{
  /// <summary>
  /// The model of a SpeakerMate module: its unique id (stored with every mate of a project), its
  /// display name and the identifier its firmware is published under.
  /// </summary>
  public interface ISpeakerMateModel : IProvideUniqueId, IProvideName, IProvideFirmwareModelId, IProvideFirmwareFeedInfo
  {
  }
}

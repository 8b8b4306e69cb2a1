using DalroVio.Audio.Windows.RoutingLayout;
using DalroVio.Audio.Entities.Status;
using DalroVio.Entities.ActiveSpeakers;

namespace DalroVio.Audio.Entities.Interfaces
{
  /// <summary>
  /// Active speaker loading first converts a stored status into a routing configuration, then loads
  /// that configuration.
  /// </summary>
  public interface ISupportActiveSpeakerPresetLoad
  {
    string ActiveSpeakerApplication { get; }
    string ActiveSpeakerRevision { get; }
    /// <summary>
    /// The property name is spelled ActiverSpeakerModel, and implementations must match that
    /// spelling.
    /// </summary>
    IActiveSpeakerModel ActiverSpeakerModel { get; }
    RoutingConfiguration ConvertPamToRoutingConfiguration(AudioSystemStatusEntity status);
    bool LoadActiveSpeaker(RoutingConfiguration configuration);
  }
}

using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Windows.InstallSys.UpdateManagers
{
    /// <summary>
    /// Audio entities that require intercepting Speaker Scene Updates.
    /// </summary>
    public interface IRequireInternalSpeakerSceneUpdate
    {
        /// <summary>
        /// Applies a speaker scene status to this entity.
        /// </summary>
        void UpdateSpeakerSceneStatus(SpeakerSceneStatus status);
        /// <summary>
        /// Lets a caller check a status before calling UpdateSpeakerSceneStatus.
        /// </summary>
        bool IsValidSpeakerSceneStatus(SpeakerSceneStatus status);
    }
}

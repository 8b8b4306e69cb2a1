using DalroVio.Audio.Common.InstallSys.Statuses;

namespace DalroVio.Audio.Windows.InstallSys.UpdateManagers
{
    /// <summary>
    /// Audio entities that require intercepting Zone Scene Updates.
    /// </summary>
    public interface IRequireInternalZoneSceneUpdate
    {
        /// <summary>
        /// Applies a zone scene status.
        /// </summary>
        void UpdateZoneSceneStatus(ZoneSceneStatus status);
        /// <summary>
        /// Validity check for a zone scene status, meant to run before the update.
        /// </summary>
        bool IsValidZoneSceneStatus(ZoneSceneStatus status);
        /// <summary>
        /// Applies a sub-zone scene status.
        /// </summary>
        void UpdateSubZoneSceneStatus(SubZoneSceneStatus status);
        /// <summary>
        /// Validity check for a sub-zone scene status.
        /// </summary>
        bool IsValidSubZoneSceneStatus(SubZoneSceneStatus status);
    }
}

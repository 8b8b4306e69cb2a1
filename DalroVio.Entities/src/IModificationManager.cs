using DalroVio.Entities.Components;

namespace DalroVio.Entities
{
    /// <summary>
    /// Tracks whether the edited system has unsaved modifications; components report each accepted
    /// edit here.
    /// </summary>
    public interface IModificationManager
    {
        bool IsModified { get; }

        bool AutoSaveIsModified { get; }

        /// <summary>
        /// While locked, modifications are not recorded.
        /// </summary>
        bool IsLocked { get; set; }

        void SetIsModified(bool value, bool force = false);

        void SetIsModified(bool value, IComponent component);

        void SetAutoSaveIsModified(bool value);
    }
}

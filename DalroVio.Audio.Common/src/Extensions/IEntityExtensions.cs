/*
 * Returns false when an entity reports that it is initializing, loading a preset, updating from a
 * remote client or setting status. Each state is checked only when the entity implements the
 * matching interface. An entity that implements none of the interfaces, or whose flags are all
 * clear, gives true.
 */
using DalroVio.Entities;

namespace DalroVio.Audio.Common.Extensions
{
    public static class IEntityExtensions
    {
        public static bool IsItSafeToDoCalculationsWithMultipleComponents(this IEntity entity)
        {
            if (entity is IRemoteableEntity remoteableEntity)
            {
                if (remoteableEntity.IsInitializing)
                    return false;
            }

            if (entity is IProvideUpdatingState updatingState)
            {
                if (updatingState.IsPresetLoading || updatingState.IsUpdatingFromRemoteClient)
                    return false;
            }

            if (entity is IHandleIsSettingStatus handleIsSettingStatus)
            {
                if (handleIsSettingStatus.IsSettingStatus)
                    return false;
            }

            return true;
        }
    }
}

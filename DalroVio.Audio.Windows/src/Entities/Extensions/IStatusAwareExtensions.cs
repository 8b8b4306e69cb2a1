using DalroVio.Audio.Entities.Status;
using DalroVio.Entities;
using DalroVio.Audio.Windows.Extensions;

namespace DalroVio.Audio.Entities.Extensions
{
    /// <summary>
    /// Extensions for the IStatusAware interface
    /// </summary>
    public static class IStatusAwareExtensions
    {
        /// <summary>
        /// Chooses which routine to use to extract the status tree based on the type
        /// </summary>
        /// <param name="statusAware">the object instance</param>
        /// <returns>StatusEntity tree for the object</returns>
        public static AudioSystemStatusEntity ExtractStatusEntity(this IStatusAware statusAware,StatusOperation operation)
        {
            // IEntity is tested before IComponentContainer, so an object implementing both always
            // takes the entity routine; reordering changes which tree is produced.
            if(statusAware is IEntity entity)
                return entity.GetStatusTree(false, operation);

            else if(statusAware is IComponentContainer componentContainer)
                return componentContainer.GetStatusTree(operation: operation);

            // Objects of neither kind yield a single node holding only their own status, with no
            // children.
            return new AudioSystemStatusEntity() { Status = statusAware.GetStatus(operation) };
        }

        /// <summary>
        /// Chooses which routine to use to set the status tree based on the type
        /// </summary>
        /// <param name="statusAware">the object instance</param>
        public static void SetStatusTree(this IStatusAware statusAware,AudioSystemStatusEntity entry, bool forceReplace,StatusOperation operation)
        {
            // The type checks mirror ExtractStatusEntity in the same order, so a tree read from an
            // object is applied back through the matching routine.
            if(statusAware is IEntity entity)
                entity.SetStatusTree(entry,false,forceReplace,operation);

            else if(statusAware is IComponentContainer componentContainer)
                componentContainer.SetStatusTree(entry, forceReplace: forceReplace, operation: operation);

            else
                statusAware.SetStatus(entry.Status, operation);
        }
    }
}

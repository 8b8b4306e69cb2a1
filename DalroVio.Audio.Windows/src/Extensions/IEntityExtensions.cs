/*
 * Builds and applies status trees for entities and decides whether a saved status entry fits a
 * target entity, converting it when it does not. GetStatusTree picks the name and, while holding a
 * lock on the entity, asks the entity's IComponentContainer for its tree, then stamps model id,
 * entity id and the "DeviceFamilyId" registry key on the result. IsValidTarget and ShouldConvert
 * read those same fields back through the model manager to check compatibility. SetStatusTree
 * sends INeedDetachTask entities to newSetStatusTree and all others to oldSetStatusTree; both mark
 * a RemoteableEntity busy while the container applies the tree.
 */
using DalroVio.Audio.Entities.Interfaces;
using IComponentContainerStatusConverter = DalroVio.Audio.Entities.Interfaces.IComponentContainerStatusConverter;
using DalroVio.Audio.Entities.Status;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using DalroVio.Audio.Common;
using DalroVio.Audio.Windows.Interfaces;
using DalroVio.Collections.ObjectModel;
using DalroVio.Entities;
using DalroVio.Entities.Components.Base;
using DalroVio.Extensions;

namespace DalroVio.Audio.Windows.Extensions
{
    public static class IEntityExtensions
    {
        /// <summary>
        /// With extractName false the name stays empty; otherwise a remoteable entity gives its
        /// RemoteableName editable state and any other entity gives its Name.
        /// </summary>
        public static AudioSystemStatusEntity GetStatusTree(this IEntity entity, bool extractName, StatusOperation operation)
        {
            var name = string.Empty;

            if (extractName)
            {
                if ((entity as IRemoteableEntity) != null)
                {
                    name = ((IRemoteableEntity)entity).RemoteableName.EditableState;
                }
                else
                {
                    name = entity.Name;
                }
            }

            return entity.GetStatusTree(name, operation);
        }

        public static AudioSystemStatusEntity GetStatusTree(this IEntity entity, string name, StatusOperation operation)
        {
            // The lock is taken on the entity object, so this build is serialized with any other
            // code that locks the same entity.
            lock (entity)
            {
                // An entity that is not an IComponentContainer still gets an empty
                // AudioSystemStatusEntity, so the identifying fields below are always filled.
                var statusEntry = (entity as IComponentContainer)?.GetStatusTree(true, operation) ?? new AudioSystemStatusEntity();

                statusEntry.Name = name;
                statusEntry.ModelId = entity.Model.UniqueId;
                // This registry key is what IsValidTarget and ShouldConvert fall back on when the
                // entry's ModelId is not known to the model manager.
                statusEntry.Status.Registry["DeviceFamilyId"] = entity.Model.DeviceFamily.ID;
                statusEntry.Id = entity.Id.ToString();

                return statusEntry;
            }
        }

        public static bool IsValidTarget(this IEntity container, AudioSystemStatusEntity entry, bool canConvert)
        {
            var modelManager = IoC.Get<IAudioPluginHost>().AudioSystem.ModelManager;
			var targetModel = container.Model;
			IEntityModel entityModel;
			
			// Entries whose model id the model manager cannot resolve are judged by device family
			// alone.
			if (!modelManager.TryGetModel(entry.ModelId, out entityModel))
			{
				// The family fallback applies only to entries that carry DeviceFamilyId and have
				// an empty ModelId; an unknown non-empty ModelId is rejected outright.
				if (!entry.Status.Registry.ContainsKey("DeviceFamilyId") || !string.IsNullOrEmpty(entry.ModelId))
				{
					return false;
				}

				// Example: entry family 5 on a family-5 target returns true; on a family-7 target
				// it returns true only when canConvert is set and the converter supports "5" to
				// "7".
				var entryDeviceFamilyId = (int)entry.Status.Registry["DeviceFamilyId"];

				if (targetModel.DeviceFamily.ID == entryDeviceFamilyId)
				{
					return true;
				}

				if (canConvert)
				{
					return IoC.Get<IComponentContainerStatusConverter>().SupportConversion(entryDeviceFamilyId.ToString(),  targetModel.DeviceFamily.ID.ToString());
				}

				return false;
			}

			if (targetModel == entityModel)
			{
				return true;
			}

			// For known models, the same model object is accepted at once; otherwise the
			// manufacturer must match when compatibility ids are equal.
			var compatible = targetModel.ManufacturerId == entityModel.ManufacturerId;

			if (targetModel.CompatibilityId == entityModel.CompatibilityId)
			{
				return compatible;
			}

            // With different compatibility ids the entry needs the same manufacturer or a "GROUP"
            // compatibility id, plus canConvert and converter support from the entry's id to the
            // target's.
            return (compatible || (entityModel.CompatibilityId == "GROUP")) && (canConvert && IoC.Get<IComponentContainerStatusConverter>().SupportConversion(entityModel.CompatibilityId, targetModel.CompatibilityId));
		}

        /// <summary>
        /// True when the entry comes from another device family (entries without a model id) or
        /// another compatibility id than the target and can be converted to it; the two ids are
        /// the ones IComponentContainerStatusConverter.Convert takes.
        /// </summary>
        public static bool ShouldConvert(this IEntity container, AudioSystemStatusEntity entry, out string fromMnemonic, out string toMnemonic)
        {
            var modelManager = IoC.Get<IAudioPluginHost>().AudioSystem.ModelManager;
            var targetModel = container.Model;
            fromMnemonic = null;
            toMnemonic = null;

            // ShouldConvert takes the same two paths as IsValidTarget, but an unresolved model is
            // not required to have an empty ModelId here.
            if (!modelManager.TryGetModel(entry.ModelId, out IEntityModel entityModel))
            {
                if (!entry.Status.Registry.ContainsKey("DeviceFamilyId"))
                {
                    return false;
                }

                fromMnemonic = ((int)entry.Status.Registry["DeviceFamilyId"]).ToString();
                toMnemonic = targetModel.DeviceFamily.ID.ToString();
            }
            else
            {
                if (targetModel == entityModel)
                {
                    return false;
                }

                fromMnemonic = entityModel.CompatibilityId;
                toMnemonic = targetModel.CompatibilityId;
            }

            // Equal ids never need conversion, so the converter is asked only when they differ.
            return fromMnemonic != toMnemonic && IoC.Get<IComponentContainerStatusConverter>().SupportConversion(fromMnemonic, toMnemonic);
        }

        public static bool SetStatusTree(this IEntity e, AudioSystemStatusEntity entry, bool setEntityName, bool forceReplace, StatusOperation operation)
        {
            if (e is INeedDetachTask)
            {
                return newSetStatusTree(e, entry, setEntityName, forceReplace, operation);
            }

            return oldSetStatusTree(e, entry, setEntityName, forceReplace, operation);
        }

        /// <summary>
        /// Returns false when the entity is not an IComponentContainer, where oldSetStatusTree
        /// returns true in that case.
        /// </summary>
        private static bool newSetStatusTree(this IEntity e, AudioSystemStatusEntity entry, bool setEntityName, bool forceReplace, StatusOperation operation)
        {
            bool result = true;
            var advDeviceName = "";
            var rEntity = e as RemoteableEntity;

            if (rEntity != null)
            {
                rEntity.IsBusy = true;
            }

            if (setEntityName)
            {
                if (rEntity != null)
                {
                    rEntity.RemoteableName.EditableState = entry.Name;
                }
                else
                {
                    e.Name = entry.Name;
                }
            }

            // For entries holding a BlockStatus, at the top level or among the registry values,
            // "name" and "serialnumber" are taken out of the registry before the tree is applied,
            // so those two keys are not applied with the rest of the tree.
            if (entry.Status is BlockStatus
                ||
                entry.Status.Registry != null && entry.Status.Registry.Values.OfType<BlockStatus>().Any())
            {
                if (!setEntityName)
                {
                    // The name is removed only when the entity name is not being set; its value is
                    // kept in advDeviceName to be put back later.
                    if (entry.Status.Registry.TryGetValue("name", out advDeviceName))
                    {
                        entry.Status.Registry.Remove("name");
                    }
                }

                if (entry.Status.Registry.ContainsKey("serialnumber"))
                {
                    entry.Status.Registry.Remove("serialnumber");
                }
            }


            // IsBusy is cleared right after this call, so it is set only for the time the
            // container applies the tree.
            result = (e as IComponentContainer)?.SetStatusTree(entry, true, forceReplace, string.Empty, operation) ?? false;

            if (rEntity != null)
            {
                rEntity.IsBusy = false;
            }

            // The same BlockStatus test as above is repeated, because the registry is read again
            // after the container has applied the tree.
            if (!(entry.Status is BlockStatus)
                &&
                (entry.Status.Registry == null ||
                 !entry.Status.Registry.Values.OfType<BlockStatus>().Any()))
            {
                return result;
            }

            if (setEntityName)
            {
                return result;
            }

            // Only the "name" value is restored to the caller's entry; "serialnumber" stays
            // removed.
            if (!string.IsNullOrEmpty(advDeviceName))
            {

                if (entry.Status.Registry.ContainsKey("name"))
                {
                    entry.Status.Registry["name"] = advDeviceName;
                }
                else
                {
                    entry.Status.Registry.Add("name", advDeviceName);
                }
            }

            return result;
        }

        private static bool oldSetStatusTree(this IEntity e, AudioSystemStatusEntity entry, bool setEntityName, bool forceReplace, StatusOperation operation)
        {
            var rEntity = e as RemoteableEntity;

            if (rEntity != null)
            {
                rEntity.IsBusy = true;
            }

            if (setEntityName)
            {
                if (rEntity != null)
                {
                    rEntity.RemoteableName.EditableState = entry.Name;
                }
                else
                {
                    e.Name = entry.Name;
                }
            }

            bool result = true;
            var ec = e as IComponentContainer;
            
            if (ec != null)
            {
                result = ec.SetStatusTree(entry, true, forceReplace, string.Empty, operation);
            }

            if (rEntity != null)
            {
                rEntity.IsBusy = false;
            }

            return result;
        }
    }
}

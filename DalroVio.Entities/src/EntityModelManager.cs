using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace DalroVio.Entities
{
    /// <summary>
    /// Register of the entity models known to the application, keyed by their unique id. Plugins
    /// add and remove their models here; models registered only as custom model bases are kept
    /// apart, so custom models can derive from them without listing them as models.
    /// </summary>
    public class EntityModelManager
    {
        private readonly object m_SyncRoot = new object();
        private readonly Dictionary<string, IEntityModel> m_Models = new Dictionary<string, IEntityModel>();
        private readonly Dictionary<string, IEntityModel> m_CustomModelBases = new Dictionary<string, IEntityModel>();
        private readonly Dictionary<string, Type> m_CustomModelInterfaces = new Dictionary<string, Type>();

        public event EntityModelAddedEventHandler ModelAdded;

        public event EntityModelRemovedEventHandler ModelRemoved;

        public event EntityModelAddedEventHandler CustomModelBaseAdded;

        /// <summary>
        /// A copy of the registered models by unique id; later changes do not show in it.
        /// </summary>
        public IReadOnlyDictionary<string, IEntityModel> Models
        {
            get
            {
                lock (m_SyncRoot)
                {
                    return new ReadOnlyDictionary<string, IEntityModel>(new Dictionary<string, IEntityModel>(m_Models));
                }
            }
        }

        public IEnumerable<IEntityModel> GetModels()
        {
            lock (m_SyncRoot)
            {
                return m_Models.Values.ToList();
            }
        }

        /// <summary>
        /// Adds a model; a model whose unique id is already registered is not added again.
        /// </summary>
        public bool Add(IEntityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            lock (m_SyncRoot)
            {
                if (m_Models.ContainsKey(model.UniqueId))
                {
                    return false;
                }
                m_Models.Add(model.UniqueId, model);
            }

            ModelAdded?.Invoke(this, new EntityModelAddedEventArgs(model));
            return true;
        }

        /// <summary>
        /// Removes the model registered under the unique id of the given one.
        /// </summary>
        public bool Remove(IEntityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            IEntityModel removed;
            lock (m_SyncRoot)
            {
                if (!m_Models.TryGetValue(model.UniqueId, out removed))
                {
                    return false;
                }
                m_Models.Remove(model.UniqueId);
            }

            ModelRemoved?.Invoke(this, new EntityModelRemovedEventArgs(removed));
            return true;
        }

        /// <summary>
        /// Registers a model that custom models can be based on, without listing it as a model.
        /// </summary>
        public bool AddAsCustomModelBaseOnly(IEntityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            lock (m_SyncRoot)
            {
                if (m_CustomModelBases.ContainsKey(model.UniqueId))
                {
                    return false;
                }
                m_CustomModelBases.Add(model.UniqueId, model);
            }

            CustomModelBaseAdded?.Invoke(this, new EntityModelAddedEventArgs(model));
            return true;
        }

        public bool RemoveCustomModelBase(IEntityModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }

            lock (m_SyncRoot)
            {
                return m_CustomModelBases.Remove(model.UniqueId);
            }
        }

        public bool ContainsModel(string uniqueId)
        {
            lock (m_SyncRoot)
            {
                return uniqueId != null && m_Models.ContainsKey(uniqueId);
            }
        }

        public bool TryGetModel(string uniqueId, out IEntityModel model)
        {
            lock (m_SyncRoot)
            {
                model = null;
                return uniqueId != null && m_Models.TryGetValue(uniqueId, out model);
            }
        }

        public bool TryGetCustomModelBase(string uniqueId, out IEntityModel model)
        {
            lock (m_SyncRoot)
            {
                model = null;
                return uniqueId != null && m_CustomModelBases.TryGetValue(uniqueId, out model);
            }
        }

        /// <summary>
        /// Finds the device family with the given id among the registered models.
        /// </summary>
        public bool TryGetFamily(int id, out IDeviceFamily family)
        {
            lock (m_SyncRoot)
            {
                family = m_Models.Values.Select(m => m.DeviceFamily).FirstOrDefault(f => f != null && f.ID == id);
            }
            return family != null;
        }

        /// <summary>
        /// Names an interface that custom model descriptions can ask their models to implement.
        /// A later registration under the same name replaces the earlier one.
        /// </summary>
        public void RegisterCustomModelInterface(string name, Type interfaceType)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }
            if (interfaceType == null || !interfaceType.IsInterface)
            {
                throw new ArgumentException("An interface type is required", nameof(interfaceType));
            }

            lock (m_SyncRoot)
            {
                m_CustomModelInterfaces[name] = interfaceType;
            }
        }

        public bool TryGetInterfaceType(string name, out Type interfaceType)
        {
            lock (m_SyncRoot)
            {
                interfaceType = null;
                return name != null && m_CustomModelInterfaces.TryGetValue(name, out interfaceType);
            }
        }
    }
}

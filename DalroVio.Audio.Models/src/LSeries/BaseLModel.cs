/*
 * Shared entity model for the L series, where each subclass supplies only a version string. Name
 * and UniqueId are both L followed by that version. Fixed properties mark the model as one entity
 * that is not detailed, with the largest sorting index. CreateEntity builds an LQ or an L
 * amplifier entity depending on the concrete model type.
 */
#region #description

#endregion

#region #using Directives

using System;
using DalroVio.Entities;
#endregion

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLModel : IEntityModel
    {
        private readonly string m_Version;

        public string Manufacturer
        {
            get
            {
                return "Garsalin";
            }
        }
        public string Category
        {
            get
            {
                return "Not remoteable";
            }
        }

        #region IEntityModel Members

        public string Name
        {
            get
            {
                // The version already carries the D or Q prefix from the subclass, so version
                // D2004 gives LD2004.
                return "L" + this.m_Version;
            }
        }
        public string UniqueId
        {
            get
            {
                // Same text as Name, so two models built with the same version string would share
                // an id.
                return "L" + this.m_Version;
            }
        }
        public virtual string Description 
        { 
            get
            {
                return "An amplifier produced by Garsalin s.r.l.";
            }
        }
        public bool AreEntitiesDetailed
        {
            get
            {
                return false;
            }
        }
        public bool AreEntitiesDetailedFromWidget
        {
            get
            {
                return false;
                }
        }
        public int EntitiesNumber
        {
            get
            {
                return 1;
            }
        }
        public virtual int SortingIndex
        {
            get
            {
                // The largest possible index, unless a subclass overrides it.
                return int.MaxValue;
            }
        }

        #endregion
        #region Internal Constructors

        internal BaseLModel(string version)
        {
            this.m_Version = version;
        }

        #endregion

        /// <summary>
        /// Checks the runtime type: each BaseLQModel subclass gets a NotRemoteableLQAmplifier, and
        /// every other subclass gets a NotRemoteableLAmplifier. The model itself and the optional
        /// id go to the entity.
        /// </summary>
        public IEntity CreateEntity(Guid? id)
        {
            if (typeof(BaseLQModel).IsAssignableFrom(GetType()))
                return new NotRemoteableLQAmplifier(this, id);

            return new NotRemoteableLAmplifier(this, id);
        }

        /// <summary>
        /// Returns false for any id passed.
        /// </summary>
        public bool IsCompatibleWith(string analogueModelId)
        {
            return false;
        }

        /// <summary>
        /// Creates a new LModelFamily on every read.
        /// </summary>
        public virtual IDeviceFamily DeviceFamily
        {
            get
            {
                return new LModelFamily();
            }
        }
    }
}

/*
 * BaseLModel supplies the fixed IEntityModel values shared by every L series model. The version
 * string that comes up the constructor chain is the only per-model input, and it builds both Name
 * and UniqueId. CreateEntity picks the amplifier entity type from the runtime subclass.
 * ManufacturerId is read from DeviceFamily, which returns a new LModelFamily on each access.
 */
using DalroVio.Entities;
using DalroVio.Entities.Interfaces;
using System;

namespace DalroVio.Audio.Models.LSeries
{
    public abstract class BaseLModel : IEntityModel, IProvideUniqueId
    {
        #region Fields

        /// <summary>
        /// Already holds the subclass prefix, such as "D1404", so Name only adds the leading L.
        /// </summary>
        private readonly string m_Version;

        #endregion

        #region Constructors

        internal BaseLModel(string version)
        {
            m_Version = version;
        }

        #endregion

        #region IEntityModel

        public string Manufacturer
        {
            get
            {
                return "Garsalin";
            }
        }
        public virtual bool IsHidden
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Goes through the virtual DeviceFamily, so a subclass that overrides DeviceFamily also
        /// changes this value. Each read builds a new family object.
        /// </summary>
        public string ManufacturerId
        {
            get
            {
                return DeviceFamily.ManufacturerId;
            }
        }
        public string CompatibilityId
        {
            get
            {
                return "LSERIES";
            }
        }
        public string Category
        {
            get
            {
                return "Not remoteable";
            }
        }
        public string Name
        {
            get
            {
                return $"L{m_Version}";
            }
        }
        /// <summary>
        /// Same text as Name, so two subclasses passing the same version string would share one
        /// UniqueId.
        /// </summary>
        public string UniqueId
        {
            get
            {
                return $"L{m_Version}";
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
                return int.MaxValue;
            }
        }

        /// <summary>
        /// Tests the runtime type. BaseLQModel subclasses get NotRemoteableLQAmplifier, and every
        /// other model, including the D models, gets NotRemoteableLAmplifier. The id is passed on
        /// unchanged and may be null.
        /// </summary>
        public IEntity CreateEntity(Guid? id)
        {
            if (typeof(BaseLQModel).IsAssignableFrom(GetType()))
                return new NotRemoteableLQAmplifier(this, id);

            return new NotRemoteableLAmplifier(this, id);
        }

        /// <summary>
        /// Returns false for any id, so no analogue model is ever accepted as compatible.
        /// </summary>
        public bool IsCompatibleWith(string analogueModelId)
        {
            return false;
        }

        #endregion

        #region IReplicaModel

        public virtual IDeviceFamily DeviceFamily
        {
            get
            {
                // A new instance is created on every read, so two reads never return the same
                // object.
                return new LModelFamily();
            }
        }

        public string ShortName
        {
            get
            {
                return Name;
            }
        }

        #endregion
    }
    public class LModelFamily : DeviceFamily
    {
        #region Constructors

        /// <summary>
        /// The fixed GUID string identifies the L series family for every model that uses this
        /// class.
        /// </summary>
        public LModelFamily() : base("{AA37516E-76EC-42E2-A5BA-2EA7FF0A5366}", null)
        {
            Description = "L Series";
        }

        #endregion
    }
}

/*
 * Describes one D-series amplifier model to the entity framework. It supplies fixed manufacturer,
 * category, description and sorting data. The name and unique id are built from the version string
 * given at construction. Virtual members let BaseDRModel override the category, description,
 * detail flag, sorting, identification and entity creation for the remoteable variants. Concrete
 * subclasses supply only the version string, and the internal constructor keeps subclassing inside
 * this assembly.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Models.Plugins;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Exceptions;
using DalroVio.Logging;

namespace DalroVio.Audio.Models.DSeries {
    public abstract class BaseDModel : IEntityModel, IEventDefinitionProvider {
        #region Constants
        /// <summary>
        /// Version text set once by the constructor; Name and UniqueId both prefix it with D, so
        /// 1502 gives D1502.
        /// </summary>
        private readonly string m_Version;
        #endregion


        #region Instance properties
        #region IEntityModel implementation
        public string Manufacturer {
            get { return "Garsalin"; }
        }

        public virtual string Category {
            get { return "Not remoteable"; }
        }

        public string Name {
            get { return "D" + m_Version; }
        }

        public string UniqueId {
            get { return "D" + m_Version; }
        }

        public virtual string Description {
            get { return "The evolution of DIGAM technology for a wide range of 2-channels uses"; }
        }

        public virtual bool AreEntitiesDetailed {
            get { return false; }
        }

        public bool AreEntitiesDetailedFromWidget {
            get { return false; }
        }

        public int EntitiesNumber {
            get { return 1; }
        }

        public virtual int SortingIndex {
            get { return Int32.MaxValue; }
        }

        public virtual int IdentificationTimeOut {
            get { return 25; }
        }

        public virtual Command IdentificationCommand {
            get { return new IdentifyDevice(); }
        }

        public virtual IDeviceFamily DeviceFamily {
            get { return new DModelFamily(); }
        }
        #endregion
        #endregion


        #region Constructors*
        internal BaseDModel(string version) {
            m_Version = version;
        }
        #endregion


        #region Instance methods
        #region IEntityModel implementation
        /// <summary>
        /// Base models return NotRemoteableDAmplifier; BaseDRModel overrides this to return
        /// DAmplifier.
        /// </summary>
        public virtual IEntity CreateEntity(Guid? id) {
            return new NotRemoteableDAmplifier(this, id);
        }

        /// <summary>
        /// No analogue model id is ever reported as compatible, whatever the argument.
        /// </summary>
        public bool IsCompatibleWith(string analogueModelId) {
            return false;
        }
        #endregion


        #region IEventDefinitionProvider implementation
        /// <summary>
        /// Delegates wholly to ModelsEventsPlugin, so this model adds no definitions of its own.
        /// </summary>
        public IEnumerable<EventDefinition> GetEventDefinitions() {
            return ModelsEventsPlugin.GetEventDefinitions();
        }
        #endregion
        #endregion
    }
}

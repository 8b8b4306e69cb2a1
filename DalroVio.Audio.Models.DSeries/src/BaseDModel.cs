using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Events;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Audio.Models.Plugins;

namespace DalroVio.Audio.Models.DSeries
{
    /// <summary>
    /// Base model class for all D-Series not remoteable devices
    /// </summary>
    public abstract class BaseDModel : IEntityModel, IEventDefinitionProvider
    {
        /// <summary>
        /// String representation of the device model version
        /// </summary>
        private readonly string m_Version;

        /// <inheritdoc/>
        public string Manufacturer { get { return "Garsalin"; } }

        /// <inheritdoc/>
        public virtual bool IsHidden { get { return false; } }

        /// <inheritdoc/>
        public string ManufacturerId { get { return DeviceFamily.ManufacturerId; } }

        /// <inheritdoc/>
        public string CompatibilityId { get { return "DSERIES"; } }

        /// <inheritdoc/>
        public virtual string Category { get { return "Not remoteable"; } }

        /// <inheritdoc/>
        public string Name { get { return "D" + m_Version; } }

        /// <inheritdoc/>
        public string ShortName { get { return Name; } }

        /// <inheritdoc/>
        public string UniqueId { get { return "D" + m_Version; } }

        /// <inheritdoc/>
        public virtual string Description { get { return "The evolution of DIGAM technology for a wide range of 2-channels uses"; } }

        /// <inheritdoc/>
        public virtual bool AreEntitiesDetailed { get { return false; } }

        /// <inheritdoc/>
        public bool AreEntitiesDetailedFromWidget { get { return false; } }

        /// <inheritdoc/>
        public int EntitiesNumber { get { return 1; } }

        /// <inheritdoc/>
        public virtual int SortingIndex { get { return int.MaxValue; } }

        /// <inheritdoc/>
        public virtual int IdentificationTimeOut { get { return 25; } }

        /// <inheritdoc/>
        public virtual Command IdentificationCommand { get { return new IdentifyDevice(); } }

        /// <summary>
        /// Initialize a new <see cref="BaseDModel"/> for the device with the specified
        /// version <paramref name="version"/>
        /// </summary>
        /// <param name="version">The device version</param>
        internal BaseDModel(string version)
        {
            // Name and UniqueId both prefix this value with "D"; remoteable models arrive here
            // already suffixed, so "1502" becomes "D1502" and a remoteable "1502" becomes
            // "D1502R".
            m_Version = version;
        }

        /// <inheritdoc/>
        public virtual IEntity CreateEntity(Guid? id)
        {
            // Not remoteable models get an entity without remote state; BaseDRModel overrides this
            // to build a DAmplifier instead.
            return new NotRemoteableDAmplifier(this, id);
        }

        /// <inheritdoc/>
        public bool IsCompatibleWith(string analogueModelId)
        {
            // No analogue model is ever treated as compatible with a D-Series model.
            return false;
        }

        /// <inheritdoc/>
        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            // Every D-Series model exposes the same event definitions, taken from the shared
            // models plugin.
            return ModelsEventsPlugin.GetEventDefinitions();
        }

        /// <inheritdoc/>
        public virtual IDeviceFamily DeviceFamily
        {
            // A new family instance is returned on each read, so callers should compare families
            // by their identifier rather than by reference. ManufacturerId also reads through this
            // property.
            get { return new DModelFamily(); }
        }
    }
}

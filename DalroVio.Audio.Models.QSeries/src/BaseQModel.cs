/*
 * Defines the shared behaviour of Q-series amplifier models that cannot be controlled remotely,
 * built from a version string given by each concrete subclass. The version is stored once and
 * feeds both Name and UniqueId. Each model creates its entities as NotRemoteableQAmplifier,
 * reports no compatibility with any other model id, and takes its event definitions from
 * ModelsEventsPlugin. DeviceFamily hands back a QModelFamily, the fixed family type declared at
 * the end of the file.
 */
using System;
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Audio.Common.Commands.KFRONT;
using DalroVio.Events;
using DalroVio.Audio.Models.Plugins;



namespace DalroVio.Audio.Models.QSeries
{
    public abstract class BaseQModel : IEntityModel, IEventDefinitionProvider
    {
        /// <summary>
        /// Set only by the constructor. Name and UniqueId both prefix it with "Q", so a version of
        /// "3002" gives "Q3002" for each.
        /// </summary>
        private readonly string m_Version;


        public virtual string Manufacturer
        {
            get { return "Garsalin"; }
        }

        public virtual string Category
        {
            get { return "Not remoteable"; }
        }

        public virtual string Name
        {
            get { return "Q" + m_Version; }
        }

        /// <summary>
        /// Returns Name, so a subclass that overrides Name changes ShortName too.
        /// </summary>
        public string ShortName
        {
            get { return Name; }
        }

        public string CompatibilityId
        {
            get { return "QSERIES"; }
        }

        public virtual string UniqueId
        {
            get { return "Q" + m_Version; }
        }

        public virtual string Description
        {
            get { return "The evolution of DIGAM technology for a wide range of 4-channels uses"; }
        }

        public virtual bool AreEntitiesDetailed
        {
            get { return false; }
        }

        public virtual bool AreEntitiesDetailedFromWidget
        { 
            get { return false; } 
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
            // The largest possible int, so no other model's index can be greater than this one.
            get { return int.MaxValue; }
        }

        public virtual int IdentificationTimeOut
        {
            get { return 25; }
        }

        public virtual Command IdentificationCommand
        {
            // A new IdentifyDevice is built on every read, so callers never share one command
            // object.
            get { return new IdentifyDevice(); }
        }

        protected BaseQModel(string version)
        {
            m_Version = version;
        }

        public virtual IEntity CreateEntity(Guid? id)
        {
            // Passes this model and the caller's optional id straight through; what a null id
            // means is left to NotRemoteableQAmplifier.
            return new NotRemoteableQAmplifier(this, id);
        }
        
        public bool IsCompatibleWith(string analogueModelId)
        {
            // Returns false for every input, null included, so no other model id is treated as a
            // match.
            return false;
        }

        #region IEventDefinitionProvider Members

        public IEnumerable<EventDefinition> GetEventDefinitions()
        {
            return ModelsEventsPlugin.GetEventDefinitions();
        }
        #endregion
        public virtual DalroVio.Entities.IDeviceFamily DeviceFamily
        {
            // Each read builds a new QModelFamily, so two reads give two distinct objects.
            get { return new QModelFamily(); }
        }
    }

    public class QModelFamily : DeviceFamily
    {
        public QModelFamily()
            : base("{BACA1C77-0DF1-4532-89C7-C631E408A757}", null)
        {
            Description = "Q Series";
        }
    }
}

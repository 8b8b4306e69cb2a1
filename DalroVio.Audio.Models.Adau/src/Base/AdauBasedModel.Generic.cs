/*
 * Defines a generic device model built on the Adau base, with fixed identity strings, an empty
 * preset list and a single default configuration. The model supplies its family and power module,
 * and CreateEntity passes itself, the optional id and that configuration list to AdauBased.
 */
#region REFERENCES
using System.Collections.Generic;
using DalroVio.Entities;
using DalroVio.Audio.Common.Adau;
using DalroVio.Audio.Controls;
using DalroVio.Audio.Windows;
using DalroVio.Audio;
using DalroVio.Adau;
using DalroVio.Audio.Entities.Presets;
using System;
#endregion

namespace DalroVio.Audio.Models.Adau.Base
{
    public class GenericAdauModel : AdauBasedModel
    {
        #region FIELDS
        public override string UniqueId
        {
            get { return "Generic Adau"; }
        }
        public override string Name
        {
            get { return "Generic Adau"; }
        }
        #endregion FIELDS


        #region CONSTRUCTOR
        /// <summary>
        /// The base receives an empty string and a zero-length preset array, so this model carries
        /// no preset entries.
        /// </summary>
        public GenericAdauModel()
            : base(string.Empty, new PresetEntry[0])
        {
        }
        #endregion CONSTRUCTOR

        #region PUBLIC METHODS
        public override DalroVio.Entities.IDeviceFamily DeviceFamily
        {
            // A new family instance is built on each read, so two reads never return the same
            // object.
            get { return new GenericADAUModelFamily(); }

        }
        public override PowerModuleType PowerModule
        {
            get { return PowerModuleType.Malta; }
        }
        /// <summary>
        /// The list holds only DSP_5_NONE, and a null id is passed through unchanged to AdauBased.
        /// </summary>
        public override IEntity CreateEntity(Guid? id)
		{
            List<AdauBasedConfig> Dspc5 = new List<AdauBasedConfig>();
            Dspc5.Add(AdauBasedConfig.DSP_5_NONE);

            return new AdauBased(this, id, Dspc5);
		}
        #endregion PUBLIC METHODS
    }
    public class GenericADAUModelFamily : DeviceFamily
    {
        /// <summary>
        /// The fixed identifier string goes to the DeviceFamily constructor before Description is
        /// set.
        /// </summary>
        public GenericADAUModelFamily()
            : base("{A041D41F-C6D9-47E0-99F4-0810793AD816}")
        {
            this.Description = "Generic ADAU";
        }
    }
}

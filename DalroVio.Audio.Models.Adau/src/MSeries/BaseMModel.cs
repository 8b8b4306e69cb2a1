/*
 * Supplies the shared identity and capabilities of M-series ADAU-based models: a fixed
 * manufacturer and category, and a name and unique id framed by "M" and a family suffix supplied
 * by each subclass. Entities are reported as rackable and detailed, with two output channels by
 * default. Subclasses add their own state-detail registers, which are tried before this one, and
 * replace the device family with their own.
 */
using DalroVio.Adau;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Network;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public abstract class BaseMModel : AdauBasedModel, IProvideNumberOfOutputChannels
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        /// <summary>
        /// Family suffix from the subclass constructor, "D" or "DH" in the derived bases; set once
        /// and appended to Name and UniqueId.
        /// </summary>
        private readonly string m_Family;

        static BaseMModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        }

        public override string Manufacturer
        {
            get { return "Garsalin"; }
        }

        public override string Category
        {
            get { return "M Series"; }
        }

        public override string Name
        {
            // Example: with an inherited name of "20" and family "DH", this returns "M20DH".
            get { return "M" + base.Name + m_Family; }
        }

        public override string UniqueId
        {
            get
            {
                return "M" + base.UniqueId + m_Family;
            }
        }

        public override bool AreEntitiesDetailed
        {
            get { return true; }
        }

        /// <summary>
        /// Being internal, the constructor can only be called by types in this assembly;
        /// defaultPresets go straight to AdauBasedModel.
        /// </summary>
        internal BaseMModel(string version, string family, params PresetEntry[] defaultPresets) : base(version, defaultPresets)
        {
            m_Family = family;
        }

        public override IDeviceFamily DeviceFamily
        {
            get { return new MModelFamily(); }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Looks in this register first; on a miss it falls back to AdauBasedModel's lookup,
            // which fills details itself.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override bool IsRackable
        {
            get { return true; }
        }

        /// <summary>
        /// Default of 2 for IProvideNumberOfOutputChannels; derived models may override it.
        /// </summary>
        public virtual int NumberOfOutputChannels
        {
            get
            {
                return 2;
            }
        }
    }
}

/*
 * Defines the shared base for LiteMod device models. It fixes the DSP type, the device family, the
 * descriptive strings and the entity type created. Name, UniqueId and CompatibilityId extend the
 * values from AdauBasedModel rather than replace them. State details are looked up first in a
 * static register owned by this class and then in the base model. Subclasses put their own
 * register in front of this one.
 */
using System;
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Audio.Components.Details;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.LiteMod
{
    public abstract class BaseLiteModModel : AdauBasedModel
    {
        #region private d
        /// <summary>
        /// Shared by all LiteMod models. It is filled once in the static constructor and only read
        /// afterwards, so a duplicate descriptor passed to Add would make type initialization fail.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion

        #region c & d
        static BaseLiteModModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
             m_StateDetailsRegister.Add(
                RMSLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.0, 13.0, 3400, 1, 20, UnitMeasure.Watt));
        }
        #endregion

        #region p
        public override IDeviceFamily DeviceFamily
        {
            // A new family instance is built on every access.
            get { return new LiteModModelFamily(); }
        }

        public override DspType DspType
        {
            get { return DspType.Type5; }
        }

        public override string CompatibilityId
        {
            // Appends a suffix to the inherited id, so a base id of X becomes X_LITEMOD.
            get { return base.CompatibilityId + "_LITEMOD"; }
        }

        public override string Manufacturer
        {
            get { return "Garsalin"; }
        }

        public override string Category
        {
            get { return "LiteMod Series"; }
        }

        public override string Name
        {
            get { return "LiteMod " + base.Name; }
        }

        public override string UniqueId
        {
            get { return "LiteMod " + base.UniqueId; }
        }

        public override string Description
        {
            get { return "The evolution of high end active loudspeakers"; }
        }

        public override bool AreEntitiesDetailed
        {
            get { return true; }
        }
        #endregion

        #region ctor
        internal BaseLiteModModel(string version, params PresetEntry[] defaultPresets)
            : base(version, defaultPresets)
        {
            
        }

        /// <summary>
        /// For models that ship without default presets; it passes an empty array rather than null.
        /// </summary>
        internal BaseLiteModModel(string version)
            : base(version, Array.Empty<PresetEntry>())
        {

        }
        #endregion

        #region InternalCreateEntity
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new LiteMod(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(LiteMod);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The short-circuit runs the base lookup only when this register has no entry, and the
            // base's out value then overwrites the default left by TryGetValue.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
        #endregion
    }
}

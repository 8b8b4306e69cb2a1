/*
 * Provides the shared abstract model behind the 504 D-Cell variants on top of the Adau-based
 * model. It fixes the identity strings by wrapping or replacing the base values, and it names
 * DigiMod.DCell as the entity type it creates. It also narrows the limiter threshold ranges. A
 * state-details lookup first tries the most derived model's register, then this class's static
 * register, then the base class. The first hit wins, so an entry placed higher in the chain hides
 * the same descriptor further down.
 */
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using DalroVio.Graphics.Enums;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.DCell
{
    // NOTE: on every new model, please update the DCellModelsPlugin
    public abstract class BaseDCell504Model : AdauBasedModel, IActiveSpeakerModel
    {
        /// <summary>
        /// Static, so every variant and instance shares it. It is filled once in the static
        /// constructor and only read afterwards, in TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static BaseDCell504Model()
        {
            // Each bridge entry keeps the same lower values as its single-channel entry but
            // doubles the upper one: 350 becomes 700 W and 53 becomes 106 V.
            m_StateDetailsRegister = new()
            {
                // threshold limiter RMS can be 13 - 350 with the 504 DCell
                { RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13, 350, 1, 20, UnitMeasure.Watt) },
                { RMSLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13, 13, 700, 1, 20, UnitMeasure.Watt) },

                // threshold limiter peak can be 20  - 53 with the 504 DCell
                { PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 53, 1, 5, UnitMeasure.Volt) },
                { PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 106, 1, 5, UnitMeasure.Volt) },
            };
        }

        public override string CompatibilityId
        {
            get
            {
                // Keeps the base id and adds a suffix, so a base id of "X" becomes "X_DCELL".
                return $"{base.CompatibilityId}_DCELL";
            }
        }

        public override string Manufacturer
        {
            get
            {
                return "Garsalin";
            }
        }

        public override string Category
        {
            get
            {
                return "D-Cell Series";
            }
        }

        public override string Name
        {
            get
            {
                return $"D-Cell 504 {base.Name}";
            }
        }

        public override string UniqueId
        {
            get
            {
                return $"D-Cell 504 {base.UniqueId}";
            }
        }

        public override string Description
        {
            get
            {
                return $"The evolution of high end active loudspeakers";
            }
        }

        public override bool AreEntitiesDetailed => true;

        /// <summary>
        /// The version string ("IS", "IS 2CH" in the derived models) goes to the base model, and
        /// Name and UniqueId both build on it.
        /// </summary>
        internal BaseDCell504Model(string version, params PresetEntry[] defaultPresets) : base(version, defaultPresets) { }
        /// <summary>
        /// Passes an empty array rather than null, so the base always gets a preset collection.
        /// </summary>
        internal BaseDCell504Model(string version) : base(version, Array.Empty<PresetEntry>()) { }

        public override IDeviceFamily DeviceFamily
        {
            get
            {
                // Each read creates a new family instance, so two reads never return the same
                // reference.
                return new DCellModelFamily();
            }
        }

        protected override IEntity InternalCreateEntity(Guid? id)
        {
            // Must stay the same type as the one GetCreateEntityType returns, since that method
            // reports what this one creates.
            return new Models.Adau.DigiMod.DCell(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(Models.Adau.DigiMod.DCell);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The || short-circuits, so a descriptor found here never reaches the base. On a miss,
            // the base call overwrites the default that TryGetValue left in details.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// A fixed vertical orientation, not tied to any state.
        /// </summary>
        public Orientation Orientation
        {
            get
            {
                return Orientation.Vertical;
            }
        }
    }
}

/*
 * Abstract base for the two-channel M-series models whose family suffix is "DH". It passes that
 * suffix and the version to BaseMModel, creates AdauRackAmplifier entities, and reports the MDH
 * device family. That family derives from MHModelFamily, so it inherits the high-DSP flag and the
 * "M-Series-H" preset folder. State-detail lookups try this class's static register first and then
 * the inherited lookups. Event definitions come from the ADAU models events plugin.
 */
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Entities;
using DalroVio.Audio.Entities.Amplifiers;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Events;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public abstract class BaseMDHModel : BaseMModel
    {
        /// <summary>
        /// Each instance passes its own GUID through MHModelFamily's string constructor, then
        /// replaces the "MH Series" description that constructor set.
        /// </summary>
        public class MDHModelFamily : MHModelFamily
        {
            public MDHModelFamily() : base("{2DD26AEE-8F83-4995-80D0-E1E54A0D3F71}")
            {
                this.Description = "MDH Series";
            }
        }

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static BaseMDHModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
        }

        public override string CompatibilityId
        {
            get
            {
                return base.CompatibilityId + "_MSERIES";
            }
        }

        public override string Description
        {
            get
            {
                return "The evolution of DIGAM technology for a wide range of 2-channels uses";
            }
        }

        /// <summary>
        /// The fixed "DH" string becomes m_Family in BaseMModel, which appends it to Name and
        /// UniqueId.
        /// </summary>
        protected BaseMDHModel(string version, params PresetEntry[] defaultPresets) : base(version, "DH", defaultPresets)
        {
        }

        /// <summary>
        /// Kept in step with GetCreateEntityType below, which reports the same AdauRackAmplifier
        /// type.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new AdauRackAmplifier(this, id);
        }

        public override Type GetCreateEntityType()
        {
            return typeof(AdauRackAmplifier);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // On a miss here, BaseMModel's register and then the inherited lookup are tried, so an
            // entry in this register shadows the same descriptor further down.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override IEnumerable<EventDefinition> GetEventDefinitions()
        {
            foreach (EventDefinition d in AdauModelsEventsPlugin.GetEventDefinitions(1, 2))
            {
                yield return d;
            }
        }

        /// <summary>
        /// A new family object is built on every read of this property.
        /// </summary>
        public override IDeviceFamily DeviceFamily
        {
            get { return new MDHModelFamily(); }
        }
    }
}

/*
 * Abstract base for the two-channel M-series models whose family suffix is "D". It hands that
 * suffix and the version to BaseMModel and reports AdauBased as the entity type. It exposes the MD
 * device family, which derives from MMModelFamily rather than the high-DSP MHModelFamily. A static
 * state-detail register is consulted before the inherited lookups. Event definitions come from the
 * ADAU models events plugin with the same arguments as the MDH base.
 */
using DalroVio.Adau;
using DalroVio.Audio.Common.Adau.Commands;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Localization;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Events;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.MSeries
{
    public abstract class BaseMDModel : BaseMModel
    {
        /// <summary>
        /// Passes its GUID through MMModelFamily's string constructor, then overwrites the "MM
        /// Series" description that constructor set.
        /// </summary>
        public class MDModelFamily : MMModelFamily
        {
            public MDModelFamily() : base("{28110DE8-137F-434A-9BBD-BB339689DE93}")
            {
                this.Description = "MD Series";
            }
        }

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        static BaseMDModel()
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
        /// The fixed "D" string becomes the family suffix, so names and unique ids built by
        /// BaseMModel end in "D".
        /// </summary>
        protected BaseMDModel(string version, params PresetEntry[] defaultPresets) : base(version, "D", defaultPresets)
        {
        }

        /// <summary>
        /// Reports the ADAU-based entity type, while the MDH base reports its rack amplifier type.
        /// </summary>
        public override Type GetCreateEntityType()
        {
            return typeof(AdauBased);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // This class's register is checked first; on a miss the BaseMModel register and then
            // the inherited lookup run, so an entry here shadows the same descriptor below.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        public override IEnumerable<EventDefinition> GetEventDefinitions()
        {
            foreach (EventDefinition d in AdauModelsEventsPlugin.GetEventDefinitions(1, 2))
            {
                yield return d;
            }
        }

        public override IDeviceFamily DeviceFamily
        {
            get { return new MDModelFamily(); }
        }
    }
}

/*
 * Describes the two-channel IS variant, which registers under version "IS 2CH". It also caps the
 * input EQ delay. Its state-details lookup has its own empty register in front of the base chain.
 */
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Interfaces;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;
using DalroVio.Graphics.Enums;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DalroVio.Audio.Models.Adau.DCell
{
    public class DCell504IS2chModel : BaseDCell504Model
    {
        /// <summary>
        /// It has no entries, so every descriptor falls through to BaseDCell504Model. An entry
        /// added here would override the base only for this variant.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        public override PowerModuleType PowerModule
        {
            get
            {
                // The IS variant reports the same module.
                return PowerModuleType.PLDCELL_HP; // 221
            }
        }

        static DCell504IS2chModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
            };
        }

        public DCell504IS2chModel(params PresetEntry[] defaultPresets) : base("IS 2CH", defaultPresets) { }
        /// <summary>
        /// Loads defaults with an empty subfolder name, whereas the plugin passes the "1IN_2OUT"
        /// set through the other constructor.
        /// </summary>
        public DCell504IS2chModel() : base("IS 2CH", PresetHelper.LoadDefaultPresets("DCell", string.Empty)) { }

        public override double CoerceInputEqMaxDelay(double maxDelay)
        {
            // Takes the smaller value, so a requested 5e-3 becomes 3.38e-3 while 1e-3 passes
            // unchanged.
            return Math.Min(maxDelay, 3.38000e-3);
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}

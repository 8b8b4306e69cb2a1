/*
 * Describes the IS variant of the 504 D-Cell under version "IS". It adds no behaviour beyond the
 * base apart from its power module and its own state-details register. The plugin builds it with
 * the "1IN_3OUT" default presets.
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
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Adau.DCell
{
    public class DCell504ISModel : BaseDCell504Model
    {
        /// <summary>
        /// It is empty, so every lookup falls through to BaseDCell504Model. Entries added here
        /// apply to this variant only.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.PLDCELL_HP; // 221
            }
        }

        static DCell504ISModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
            };
        }

        public DCell504ISModel(params PresetEntry[] defaultPresets) : base("IS", defaultPresets) { }
        /// <summary>
        /// Loads defaults with an empty subfolder, unlike the plugin, which supplies the "1IN_3OUT"
        /// set.
        /// </summary>
        public DCell504ISModel() : base("IS", PresetHelper.LoadDefaultPresets("DCell", string.Empty)) { }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The local register wins, and otherwise the base chain runs.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}

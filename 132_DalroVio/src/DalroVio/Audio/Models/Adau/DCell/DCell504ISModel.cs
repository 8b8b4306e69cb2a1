using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Descriptors.Adau;
using DalroVio.Audio.Components.FilterMethods;
using DalroVio.Audio.Entities.Classes;
using DalroVio.Audio.Entities.Components;
using DalroVio.Audio.Entities.Components.Abstract;
using DalroVio.Audio.Entities.Components.Adau;
using DalroVio.Audio.Entities.Components.Adau.Base;
using DalroVio.Audio.Entities.Components.Adau.Listfile;
using DalroVio.Audio.Entities.Components.Event;
using DalroVio.Audio.Entities.Interfaces;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Entities.Visitors;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Audio.Models.Components.Adau;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Entities;
using DalroVio.Audio.Models.Services;
using DalroVio.Entities;
using DalroVio.Entities.Components;
using DalroVio.Entities.Components.Abstract;
using DalroVio.Entities.Exceptions;
using DalroVio.Entities.Extensions.Services;
using DalroVio.Entities.Interfaces;
using DalroVio.Entities.Interfaces.Wizard;
using DalroVio.Entities.PresetManager;
using DalroVio.Entities.Services;
using DalroVio.Entities.Visitors;
using DalroVio.Extensions;
using DalroVio.Globalization;
using DalroVio.Graphics;
using DalroVio.Graphics.Enums;
using DalroVio.Graphics.Images;
using DalroVio.Reflection.Audio.Interfaces;
using DalroVio.Reflection.Audio.Visitors;
using System.Collections.Generic;
using Models = DalroVio.Audio.Entities.Components.Adau.Listfile.Models;
using Routing=DalroVio.Audio.Entities.Components.Adau.Listfile.Routing;

namespace DalroVio.Audio.Models.Adau.DCell
{
    public class DCell504ISModel : BaseDCell504Model
    {
        /// <summary>
        /// Empty, so every lookup falls through to the 504 base register; put IS-only overrides
        /// here.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        public override PowerModuleType PowerModule
        {
            get
            {
                // Shares its power module with the 2-channel variant.
                return PowerModuleType.PLDCELL_HP; // 221
            }
        }

        static DCell504ISModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
            };
        }

        /// <summary>
        /// The version string "IS" is what tells this variant apart from "IS 2CH".
        /// </summary>
        public DCell504ISModel(params PresetEntry[] defaultPresets) : base("IS", defaultPresets) { }
        /// <summary>
        /// Loads "DCell" defaults with an empty second argument, whereas the plugin passes
        /// "1IN_3OUT" for this model.
        /// </summary>
        public DCell504ISModel() : base("IS", PresetHelper.LoadDefaultPresets("DCell", string.Empty)) { }

        /// <summary>
        /// This model's register is checked before the 504 register, so any entry added here wins
        /// over the base limits.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}

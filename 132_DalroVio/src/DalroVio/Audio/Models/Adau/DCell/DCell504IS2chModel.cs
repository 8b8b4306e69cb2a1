using DalroVio.Adau;
using DalroVio.Audio.Api;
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
using System;
using System.Collections.Generic;
using System.Linq;
using Models = DalroVio.Audio.Entities.Components.Adau.Listfile.Models;
using Routing = DalroVio.Audio.Entities.Components.Adau.Listfile.Routing;

namespace DalroVio.Audio.Models.Adau.DCell
{
    public class DCell504IS2chModel : BaseDCell504Model
    {
        /// <summary>
        /// Empty, so lookups always fall through to the 504 base; put 2-channel-only overrides
        /// here.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        public override PowerModuleType PowerModule
        {
            get
            {
                // Same power module as the IS variant.
                return PowerModuleType.PLDCELL_HP; // 221
            }
        }

        static DCell504IS2chModel()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
            };
        }

        /// <summary>
        /// The version string "IS 2CH" is what tells this variant apart from "IS".
        /// </summary>
        public DCell504IS2chModel(params PresetEntry[] defaultPresets) : base("IS 2CH", defaultPresets) { }
        /// <summary>
        /// Loads "DCell" defaults with an empty second argument, unlike the plugin, which passes
        /// "1IN_2OUT" for this model.
        /// </summary>
        public DCell504IS2chModel() : base("IS 2CH", PresetHelper.LoadDefaultPresets("DCell", string.Empty)) { }

        /// <summary>
        /// Caps the input EQ delay at 3.38 ms and passes smaller values through unchanged. For
        /// example, 5e-3 becomes 3.38e-3, while 1e-3 stays 1e-3.
        /// </summary>
        public override double CoerceInputEqMaxDelay(double maxDelay)
        {
            return Math.Min(maxDelay, 3.38000e-3);
        }

        /// <summary>
        /// Looks in this model's register first, then in the 504 register, then in the Adau
        /// defaults.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
    }
}

/*
 * Defines the 4HC-DSP-L members of the LiteMod line: a product family for the 4 series, a speaker
 * model, an amplifier model and their shared abstract base. The base fixes the power module, name,
 * family and version string. When no presets are given, it loads default presets from the DspLite
 * folder. It also adds a static register of output and limiter state details that is checked
 * before the LiteMod-wide register. The two concrete classes differ in the entity they create,
 * their id suffix and the speaker orientation.
 */
using System;
using DalroVio.Entities.ActiveSpeakers;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Graphics.Enums;
using DalroVio.Entities;
using DalroVio.Audio.Models.Adau.Base;
using DalroVio.Adau;
using DalroVio.Audio.Components.Details;
using System.Collections.Generic;
using DalroVio.Entities.Components;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.LiteMod
{
    /// <summary>
    /// Keeps every slot, folder and locking setting of LiteModModelFamily and changes only the
    /// official family name.
    /// </summary>
    public class LiteMod4ModelFamily : LiteModModelFamily
    {
        public LiteMod4ModelFamily() : base()
        {}

        public override string OfficialProductFamily
        {
            get { return "LiteMod4-Series"; }
        }
    }

    public class LiteMod4HcDspL : BaseLiteMod4HcDspL, IActiveSpeakerModel
    {
        #region IActiveSpeakerModel 
        /// <summary>
        /// Virtual so that derived speaker models can report another orientation.
        /// </summary>
        public virtual Orientation Orientation
        {
            get { return Orientation.Horizontal; }
        }
        #endregion

        public LiteMod4HcDspL() : base()
        {}

        public LiteMod4HcDspL(params PresetEntry[] defaultPresets) : base(defaultPresets)
        {}
    }

    public class LiteMod4HcDspLAmplifier : BaseLiteMod4HcDspL
    {
        #region p
        public override string UniqueId
        {
            // Gives the amplifier an id distinct from the speaker model built on the same base,
            // for example "LiteMod <base id>_AMPLIFIER".
            get { return base.UniqueId + "_AMPLIFIER"; }
        }
        #endregion

        #region InternalCreateEntity
        public override Type GetCreateEntityType()
        {
            return typeof(LiteModAmplifier);
        }

        /// <summary>
        /// Kept paired with GetCreateEntityType above so that the reported type matches the entity
        /// actually built.
        /// </summary>
        protected override IEntity InternalCreateEntity(Guid? id)
        {
            return new LiteModAmplifier(this, id);
        }
        #endregion

        public LiteMod4HcDspLAmplifier() : base()
        {}

        public LiteMod4HcDspLAmplifier(params PresetEntry[] defaultPresets) : base(defaultPresets)
        {}
    }

    public abstract class BaseLiteMod4HcDspL : BaseLiteModModel
    {
        #region private d
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion

        #region p
        public override PowerModuleType PowerModule
        {
            get { return PowerModuleType.FourHC_DSPLite; }
        }

        public override string Name
        {
            // Replaces the LiteMod prefixing in BaseLiteModModel.Name with a fixed string.
            get { return "LiteMod 4HC DSP-L"; }
        }

        public override IDeviceFamily DeviceFamily
        {
            get { return new LiteMod4ModelFamily(); }
        }
        #endregion

        #region c & d
        /// <summary>
        /// Each descriptor may be added only once; a duplicate Add would fail type initialization.
        /// </summary>
        static BaseLiteMod4HcDspL()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            m_StateDetailsRegister.Add(
                OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputCurrentStateDescriptor.Instance, 3, 3, 30, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance, 3, 3, 78, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    RMSLimiterThresholdStateDescriptor.Instance, 13.0, 13.0, 400, 1, 20, UnitMeasure.Watt));
            // This descriptor also has an entry in the LiteMod-wide register, with 3400 there.
            // Because this register is checked first, 4HC-DSP-L models get the entry with 1500,
            // and the shared entry is never reached for this descriptor.
            m_StateDetailsRegister.Add(RMSLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    RMSLimiterBridgeThresholdStateDescriptor.Instance, 13.0, 13.0, 1500, 1, 20, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 78, 1, 5, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(
                PeakLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 156, 1, 20, UnitMeasure.Volt));
        }
        #endregion

        #region ctor
        protected BaseLiteMod4HcDspL(params PresetEntry[] defaultPresets) : base("4HC-DSP-L", defaultPresets)
        {

        }

        /// <summary>
        /// Without explicit presets, defaults are loaded from the DspLite folder, which is the same
        /// folder that LiteModModelFamily.PresetFolder reports.
        /// </summary>
        protected BaseLiteMod4HcDspL()
            : base("4HC-DSP-L", PresetHelper.LoadDefaultPresets(
                "DspLite",
                "LiteMod4HC-DSPL"))
        {

        }
        #endregion

        #region TryExtractStateDetails
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Lookup order is this register, then BaseLiteModModel's register, then
            // AdauBasedModel.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }
        #endregion
    }
}

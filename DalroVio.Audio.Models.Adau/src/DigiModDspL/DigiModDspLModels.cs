using System;
using System.Collections.Generic;

using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.DigiModDspL
{
    #region Base models

    /// <summary>
    /// Defines a base model for all DigiMod 2000HV DSP-L devices.
    /// </summary>
    public abstract class BaseDigiMod2000DspLModel : BaseDigiModDspLModel
    {
        #region Private static members

        /// <summary>
        /// One table shared by every 2000 DSP-L model, both the active speaker and the amplifier
        /// variants. It is filled once by the static constructor and only read afterwards. Because
        /// TryExtractStateDetails looks here before asking the base class, an entry for a
        /// descriptor replaces whatever the base class would return for it.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the power module.
        /// </summary>
        public override PowerModuleType PowerModule => PowerModuleType.DigiMod2000PfcDspLite;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override String Name => "DigiMod 2000HV DSP-L";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the class.
        /// </summary>
        static BaseDigiMod2000DspLModel()
        {
            // The 130 V figure appears three times and should change together: in the output
            // voltage entry, in the single peak limiter entry, and doubled to 260 in the bridge
            // peak entry. The bridge RMS figure is twice the single one, 1700 to 3400 W.
            // Descriptors missing from this table fall through to the base class.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    OutputCurrentStateDescriptor.Instance,
                    new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 35, UnitMeasure.Ampere)
                },
                {
                    OutputVoltageStateDescriptor.Instance,
                    new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 130, UnitMeasure.Volt)
                },
                {
                    RMSLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13, 1700, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 130, 1, 5, UnitMeasure.Volt)
                },
                {
                    RMSLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13, 13, 3400, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 260, 1, 20, UnitMeasure.Volt)
                }
            };
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        protected BaseDigiMod2000DspLModel(params PresetEntry[] defaultPresets) : base("2000 DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        protected BaseDigiMod2000DspLModel() : base("2000 DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "Digimod-DSPL"))
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Tries to extract the model state details.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="details">The details.</param>
        /// <returns>True if successful, otherwise it returns false.</returns>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        #endregion
    }

    /// <summary>
    /// Defines a base model for all DigiMod 2004PFC2DSP-L devices.
    /// </summary>
    public abstract class BaseDigiMod2004Pfc2DspLModel : BaseDigiModDspLModel
    {
        #region Private static members

        /// <summary>
        /// One table shared by every 2004 PFC2 DSP-L model, both the active speaker and the
        /// amplifier variants. It is filled once by the static constructor and consulted before the
        /// base class. An entry here therefore takes precedence over the base class's details for
        /// the same descriptor.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the power module.
        /// </summary>
        public override PowerModuleType PowerModule => PowerModuleType.DigiMod2004Pfc2DspLite;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the class.
        /// </summary>
        static BaseDigiMod2004Pfc2DspLModel()
        {
            // The 108 V figure matches in the output voltage entry and the single peak limiter
            // entry, and doubles to 216 V for bridge peak. Bridge RMS is four times single RMS
            // here (800 to 3200 W), not twice as on the 2000 and 3000 modules. The entry order
            // differs from the 2000 table, which has no effect on dictionary lookups.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    OutputCurrentStateDescriptor.Instance,
                    new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 54, UnitMeasure.Ampere)
                },
                {
                    OutputVoltageStateDescriptor.Instance,
                    new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 108, UnitMeasure.Volt)
                },
                {
                    RMSLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13, 800, 1, 20, UnitMeasure.Watt)
                },
                {
                    RMSLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13, 13, 3200, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 108, 1, 5, UnitMeasure.Volt)
                },
                {
                    PeakLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 216, 1, 20, UnitMeasure.Volt)
                }
            };
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        protected BaseDigiMod2004Pfc2DspLModel(params PresetEntry[] defaultPresets) : base("2004 PFC2 DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        protected BaseDigiMod2004Pfc2DspLModel() : base("2004 PFC2 DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "Digimod-DSPL"))
        {
        }

        #endregion

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public override String Name => "DigiMod 2004 PFC2 DSP-L";

        #region Protected methods

        /// <summary>
        /// Tries to extract the model state details.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="details">The details.</param>
        /// <returns>True if successful, otherwise it returns false.</returns>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        #endregion
    }

    /// <summary>
    /// Defines a base model for all DigiMod 3000DSP-L devices.
    /// </summary>
    public abstract class BaseDigiMod3000DspLModel : BaseDigiModDspLModel
    {
        #region Private static members

        /// <summary>
        /// One table shared by every 3000 DSP-L model, both the active speaker and the amplifier
        /// variants. It is filled once by the static constructor and consulted before the base
        /// class, so its entries take precedence for the descriptors it lists.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the power module.
        /// </summary>
        public override PowerModuleType PowerModule => PowerModuleType.DigiMod3000Dsp;

        /// <summary>
        /// Gets the name.
        /// </summary>
        public override String Name => "DigiMod 3000 PFC DSP-L";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the class.
        /// </summary>
        static BaseDigiMod3000DspLModel()
        {
            // The 135 V figure matches in the output voltage entry and the single peak limiter
            // entry, and doubles to 270 V for bridge peak. Bridge RMS is twice single RMS, 1200 to
            // 2400 W. Keep these pairs consistent when changing one limit.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    OutputCurrentStateDescriptor.Instance,
                    new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 52, UnitMeasure.Ampere)
                },
                {
                    OutputVoltageStateDescriptor.Instance,
                    new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 135, UnitMeasure.Volt)
                },
                {
                    RMSLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13, 1200, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 135, 1, 5, UnitMeasure.Volt)
                },
                {
                    RMSLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13, 13, 2400, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 270, 1, 20, UnitMeasure.Volt)
                }
            };
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        protected BaseDigiMod3000DspLModel(params PresetEntry[] defaultPresets) : base("3000 DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        protected BaseDigiMod3000DspLModel() : base("3000 DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "Digimod-DSPL"))
        {
        }

        #endregion

        #region Protected methods

        /// <summary>
        /// Tries to extract the model state details.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="details">The details.</param>
        /// <returns>True if successful, otherwise it returns false.</returns>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        #endregion
    }

    /// <summary>
    /// Defines a base model for all DigiMod 3004PFC2DSP-L devices.
    /// </summary>
    public abstract class BaseDigiMod3004Pfc2DspLModel : BaseDigiModDspLModel
    {
        #region Private static members

        /// <summary>
        /// One table shared by every 3004 PFC2 DSP-L model, both the active speaker and the
        /// amplifier variants. It is filled once by the static constructor and consulted before the
        /// base class, so its entries take precedence for the descriptors it lists.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        #endregion

        #region Public methods

        /// <summary>
        /// Gets the power module.
        /// </summary>
        public override PowerModuleType PowerModule => PowerModuleType.DigiMod3004Pfc2DspLite;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes static members of the class.
        /// </summary>
        static BaseDigiMod3004Pfc2DspLModel()
        {
            // The 140 V figure matches in the output voltage entry and the single peak limiter
            // entry, and doubles to 280 V for bridge peak. Bridge RMS is four times single RMS,
            // 1200 to 4800 W, as on the 2004 PFC2. The 3000 table shares the same 1200 W single
            // figure but doubles it to 2400 W for bridge instead.
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    OutputCurrentStateDescriptor.Instance,
                    new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3, 3, 54, UnitMeasure.Ampere)
                },
                {
                    OutputVoltageStateDescriptor.Instance,
                    new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3, 3, 140, UnitMeasure.Volt)
                },
                {
                    RMSLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13, 1200, 1, 20, UnitMeasure.Watt)
                },
                {
                    RMSLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13, 13, 4800, 1, 20, UnitMeasure.Watt)
                },
                {
                    PeakLimiterThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40, 20, 140, 1, 5, UnitMeasure.Volt)
                },
                {
                    PeakLimiterBridgeThresholdStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40, 20, 280, 1, 20, UnitMeasure.Volt)
                }
            };
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        /// <param name="defaultPresets">The default presets.</param>
        protected BaseDigiMod3004Pfc2DspLModel(params PresetEntry[] defaultPresets) : base("3004 PFC2 DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// Initializes a new instance of the class.
        /// </summary>
        protected BaseDigiMod3004Pfc2DspLModel() : base("3004 PFC2 DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "Digimod-DSPL"))
        {
        }

        #endregion

        /// <summary>
        /// Gets the name of the entity.
        /// </summary>
        public override String Name => "DigiMod 3004 PFC2 DSP-L";

        #region Protected methods

        /// <summary>
        /// Tries to extract the model state details.
        /// </summary>
        /// <param name="descriptor">The descriptor.</param>
        /// <param name="details">The details.</param>
        /// <returns>True if successful, otherwise it returns false.</returns>
        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        #endregion
    }

    #endregion
}

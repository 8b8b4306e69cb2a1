/*
 * Defines six amplifier models for DigiMod power modules, each adding a fixed table of numeric
 * state ranges on top of a DSP-C or DSP-D base model. Every class fills its own static dictionary
 * once, in its static constructor, using singleton descriptor instances as keys. Its
 * TryExtractStateDetails override checks that table before deferring to the base class, so an
 * entry here replaces whatever the base would return for the same descriptor. The parameterless
 * constructors load default presets through PresetHelper, while the params constructors take
 * presets from the caller. Apart from base class, labels and preset source, the classes differ
 * only in table values and the PowerModule they report.
 */
using DalroVio.Adau;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Adau;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System.Collections.Generic;
using DalroVio.Audio.Models.Components.Descriptors;

namespace DalroVio.Audio.Models.Adau.DigiMod
{
    public class DigiMod2004Model : BaseDigiModModel
    {
        /// <summary>
        /// Shared by all instances of this class and written only during static initialization.
        /// Each model keeps a separate table, so editing one model's ranges leaves the others
        /// untouched. Lookups succeed when callers pass the same Instance objects used as keys
        /// here.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        /// <summary>
        /// Runs once, before the type is first used. Dictionary.Add throws on a duplicate key, so
        /// registering the same descriptor twice would make the type fail to initialize, and every
        /// later use of it would throw.
        /// </summary>
        static DigiMod2004Model()
        {
            // Current and voltage are built as NumericalStateDetails, while the three limiter
            // thresholds below use NumericalChangeableStateDetails, which takes two extra numeric
            // arguments.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 52d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 108d, UnitMeasure.Volt));
            // The RMS limiter entry is identical in every model in this file. Only the current,
            // voltage and voltage-based limiter values vary between models.
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 108d, 1d, 5d, UnitMeasure.Volt));
            // The 216 here is twice the 108 used for output voltage and the peak limiter. The
            // other models keep the same ratio: 135 to 270 and 140 to 280.
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 216d, 1d, 20d, UnitMeasure.Volt));
        }

        /// <summary>
        /// The only model in this file that reports DigiMod2004. All five others return
        /// DigiModDspD800, whether they derive from the DSP-C or the DSP-D base.
        /// </summary>
        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.DigiMod2004;
            }
        }

        /// <summary>
        /// A call with no arguments resolves to the parameterless constructor below rather than
        /// this one. An empty preset array therefore reaches the base only when a caller passes one
        /// explicitly.
        /// </summary>
        public DigiMod2004Model(params PresetEntry[] defaultPresets)
           : base("2004", defaultPresets)
        {
        }

        /// <summary>
        /// The preset load runs on every construction, before the base constructor body. The DSP-C
        /// models pass "DigiMod" with string.Empty, while the DSP-D models pass "DigiModDspD" with
        /// a model number.
        /// </summary>
        public DigiMod2004Model()
           : base("2004", PresetHelper.LoadDefaultPresets("DigiMod", string.Empty))
        {
        }

        public override string Name
        {
            get
            {
                return "DigiMod 2004 PFC2 DSP-C";
            }
        }

        /// <summary>
        /// The || short-circuits, so the base lookup runs only when this table has no entry, and an
        /// entry here takes precedence. On a miss, for a descriptor not among the five registered
        /// here, both the return value and the out value come entirely from the base.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
    }

    public class DigiMod3000DspDModel : BaseDigiModDspDModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        static DigiMod3000DspDModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 52d, UnitMeasure.Ampere));
            // Current matches the 2004, but the voltage ranges extend to 135 instead of 108. All
            // five entries match DigiMod3000Model entry for entry.
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 135d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 135d, 1d, 5d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 270d, 1d, 20d, UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // Reports the same module type as the DSP-C 3000 model below.
                return PowerModuleType.DigiModDspD800;
            }
        }

        public override string Name
        {
            get
            {
                return "DigiMod 3000 PFC DSP-D";
            }
        }

        /// <summary>
        /// The base label "3000 DSP-D" is a separate string from the Name shown above, so code
        /// reading the label and code reading Name see different text.
        /// </summary>
        public DigiMod3000DspDModel(params PresetEntry[] defaultPresets)
           : base("3000 DSP-D", defaultPresets)
        {
        }

        /// <summary>
        /// Loads the DSP-D preset set for variant "3000". The two 3004 DSP-D models both load
        /// "3004" instead.
        /// </summary>
        public DigiMod3000DspDModel()
           : base("3000 DSP-D", PresetHelper.LoadDefaultPresets("DigiModDspD", "3000"))
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Same order as the other models: own table first, then the base.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }

    }

    public class DigiMod3000Model : BaseDigiModModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        static DigiMod3000Model()
        {
            // These ranges repeat DigiMod3000DspDModel exactly, although the two classes derive
            // from different bases.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 52d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 135d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 135d, 1d, 5d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 270d, 1d, 20d, UnitMeasure.Volt));
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // Returns DigiModDspD800 even though the class derives from BaseDigiModModel, the
                // same base that the 2004 uses with a different module type.
                return PowerModuleType.DigiModDspD800;
            }
        }

        /// <summary>
        /// The base receives "3000 HVIS" while Name reports "DigiMod 3000 PFC DSP-C", so the two
        /// strings differ for this model.
        /// </summary>
        public DigiMod3000Model(params PresetEntry[] defaultPresets)
           : base("3000 HVIS", defaultPresets)
        {
        }

        /// <summary>
        /// Loads the same DSP-C preset set as the 2004 and 3004 DSP-C models, with no model number.
        /// </summary>
        public DigiMod3000Model()
           : base("3000 HVIS", PresetHelper.LoadDefaultPresets("DigiMod", string.Empty))
        {
        }

        public override string Name
        {
            get
            {
                return "DigiMod 3000 PFC DSP-C";
            }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Entries found here hide any base entry for the same descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
    }

    /// <summary>
    /// Its current, voltage and bridge ranges match the other 3004 variants.
    /// </summary>
    public class DigiMod3004DspDModel : BaseDigiModDspDModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.DigiModDspD800;
            }
        }

        /// <summary>
        /// Output current reaches 99 here against 52 for the 2004 and 3000 models. The voltage
        /// ranges extend to 140, with 280 for bridge.
        /// </summary>
        static DigiMod3004DspDModel()
        {
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 99d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 140d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 140d, 1d, 5d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 280d, 1d, 20d, UnitMeasure.Volt));
        }

        public DigiMod3004DspDModel(params PresetEntry[] defaultPresets)
           : base("3004 DSP-D", defaultPresets)
        {
        }

        /// <summary>
        /// Loads the "3004" DSP-D preset set, the same one DigiMod3004Pfc4DspDModel loads.
        /// </summary>
        public DigiMod3004DspDModel()
           : base("3004 DSP-D", PresetHelper.LoadDefaultPresets("DigiModDspD", "3004"))
        {
        }

        public override string Name
        {
            get
            {
                return "DigiMod 3004 PFC2 DSP-D";
            }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Own table first. On a miss the base decides both the result and the out value.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
    }

    public class DigiMod3004Model : BaseDigiModModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.DigiModDspD800;
            }
        }

        static DigiMod3004Model()
        {
            // Identical to the other two 3004 tables, but this class derives from the DSP-C base.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 99d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 140d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 140d, 1d, 5d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 280d, 1d, 20d, UnitMeasure.Volt));
        }

        public DigiMod3004Model(params PresetEntry[] defaultPresets)
           : base("3004", defaultPresets)
        {
        }

        /// <summary>
        /// Uses the generic DSP-C presets rather than a 3004-specific set, unlike the 3004 DSP-D
        /// variants.
        /// </summary>
        public DigiMod3004Model()
           : base("3004", PresetHelper.LoadDefaultPresets("DigiMod", string.Empty))
        {
        }

        public override string Name
        {
            get
            {
                return "DigiMod 3004 PFC2 DSP-C";
            }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Short-circuit lookup as in the other models. The base is consulted only for
            // descriptors missing from this table.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
    }

    public class DigiMod3004Pfc4DspDModel : BaseDigiModDspDModel
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();

        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.DigiModDspD800;
            }
        }

        static DigiMod3004Pfc4DspDModel()
        {
            // Same five entries as DigiMod3004DspDModel, including 99 for current and 280 for the
            // bridge threshold.
            m_StateDetailsRegister.Add(OutputCurrentStateDescriptor.Instance, new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 99d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(OutputVoltageStateDescriptor.Instance, new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 140d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(RMSLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13, 13d, 1700d, 1d, 20d, UnitMeasure.Watt));
            m_StateDetailsRegister.Add(PeakLimiterThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 40d, 20d, 140d, 1d, 5d, UnitMeasure.Volt));
            m_StateDetailsRegister.Add(PeakLimiterBridgeThresholdStateDescriptor.Instance, new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 13d, 280d, 1d, 20d, UnitMeasure.Volt));
        }

        /// <summary>
        /// Given no arguments, this resolves to the parameterless overload, which loads the default
        /// presets.
        /// </summary>
        public DigiMod3004Pfc4DspDModel(params PresetEntry[] defaultPresets)
           : base("3004 PFC4 DSP-D", defaultPresets)
        {
        }

        /// <summary>
        /// Shares the "3004" DSP-D preset set with DigiMod3004DspDModel. Apart from the class
        /// itself, only the base label and Name tell the two apart, since their tables, base class
        /// and PowerModule match.
        /// </summary>
        public DigiMod3004Pfc4DspDModel()
           : base("3004 PFC4 DSP-D", PresetHelper.LoadDefaultPresets("DigiModDspD", "3004"))
        {
        }

        public override string Name
        {
            get
            {
                return "DigiMod 3004 PFC4 DSP-D";
            }
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Entries found here hide any base entry for the same descriptor. Otherwise the base
            // result is returned unchanged.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
    }
}

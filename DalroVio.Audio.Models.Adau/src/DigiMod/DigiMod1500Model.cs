/*
 * Describes the 1500 DSP-C variant of BaseDigiModModel through a fixed name, power module and
 * version string, plus a static table of numeric state details. Its table values match
 * DigiMod1500DspDModel entry for entry; the two classes differ only in base class, name, version
 * and preset source. The static constructor fills the table once, and TryExtractStateDetails reads
 * it before deferring to the base. Parameterless construction loads presets through PresetHelper.
 */
using System.Collections.Generic;
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.DigiMod
{
    public class DigiMod1500Model : BaseDigiModModel
    {
        #region static details
        /// <summary>
        /// Each instance shares this one table, which the static constructor fills.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel
        public override string Name
        {
            get { return "DigiMod 1500 DSP-C"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // Same module as the 1500 DSP-D class, which has identical limits.
                return PowerModuleType.DIGIMOD_400W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// C# guarantees this completes before any instance or static access. A duplicated
        /// descriptor would make Add throw.
        /// </summary>
        static DigiMod1500Model()
        {
            #region state detail registration
            m_StateDetailsRegister =
                new Dictionary<StateDescriptor, IStateDetails>();

            m_StateDetailsRegister.Add(
                OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputCurrentStateDescriptor.Instance,
                    3.0,
                    3.0,
                    35.0,
                    UnitMeasure.Ampere)
                );

            // Output current and voltage use NumericalStateDetails with three numbers; the
            // thresholds below use NumericalChangeableStateDetails with two more.
            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance,
                    3.0,
                    3.0,
                    92,
                    UnitMeasure.Volt)
                );

            m_StateDetailsRegister.Add(
                RMSLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    RMSLimiterThresholdStateDescriptor.Instance,
                    13.0,
                    13.0,
                    1700.0,
                    1.0,
                    20.0,
                    UnitMeasure.Watt)
                );

            // The third number, 92, equals the output voltage's third number, and the bridge entry
            // below has 184, which is 2 × 92.
            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterThresholdStateDescriptor.Instance,
                    40.0,
                    20.0,
                    92,
                    1.0,
                    5.0,
                    UnitMeasure.Volt)
                );

            m_StateDetailsRegister.Add(
                PeakLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterBridgeThresholdStateDescriptor.Instance,
                    40.0,
                    13.0,
                    184.0,
                    1.0,
                    20.0,
                    UnitMeasure.Volt)
                );
            #endregion
        }

        /// <summary>
        /// Presets are forwarded unchanged; new DigiMod1500Model() with no arguments selects the
        /// parameterless overload instead.
        /// </summary>
        public DigiMod1500Model(
            params PresetEntry[] defaultPresets
        )
            : base("1500 IS", defaultPresets)
        { }

        /// <summary>
        /// This uses the same PresetHelper arguments as the 1000 and 2000 DSP-C classes, and the
        /// same version string as the params overload.
        /// </summary>
        public DigiMod1500Model()
            : base(
                version: "1500 IS",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiMod", "")
            )
        { }

        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // The table is checked first, and the base lookup runs only when it misses. On a miss,
            // TryGetValue leaves details null until the base call sets it.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

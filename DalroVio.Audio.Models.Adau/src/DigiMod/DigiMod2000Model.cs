/*
 * Describes the 2000HV DSP-C variant of BaseDigiModModel through a fixed name, power module and
 * version string, plus a static table of numeric state details. Its table values match
 * DigiMod2000DspDModel entry for entry; only base class, name, version and preset source differ.
 * The static constructor fills the table once, and TryExtractStateDetails reads it before asking
 * the base. Presets come from the caller or, with no arguments, from PresetHelper.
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
    public class DigiMod2000Model : BaseDigiModModel
    {
        #region static details
        /// <summary>
        /// This one private table, written only by the static constructor, is shared by every
        /// instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel

        public override string Name
        {
            get { return "DigiMod 2000HV DSP-C"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // This class shares DIGIMOD_800W with DigiMod2000DspDModel; the other models
                // report DIGIMOD_400W.
                return PowerModuleType.DIGIMOD_800W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// C# runs this once, ahead of any instance or static access. A duplicate descriptor would
        /// make Add throw and fail type initialisation.
        /// </summary>
        static DigiMod2000Model()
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

            // The voltage third number, 130, matches the DSP-D counterpart.
            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance,
                    3.0,
                    3.0,
                    130,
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

            // The third number, 130, equals the output-voltage entry's third number, and the
            // bridge entry below has 260, which is 2 × 130.
            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterThresholdStateDescriptor.Instance,
                    40.0,
                    20.0,
                    130,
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
                    260.0,
                    1.0,
                    20.0,
                    UnitMeasure.Volt)
                );
            #endregion
        }

        /// <summary>
        /// The presets are forwarded as given. A call with no arguments binds to the parameterless
        /// overload, not to this one.
        /// </summary>
        public DigiMod2000Model(
            params PresetEntry[] defaultPresets
        )
            : base("2000 HVIS", defaultPresets)
        { }

        /// <summary>
        /// This uses the same PresetHelper arguments as the other BaseDigiModModel classes here,
        /// and the version string matches the params overload.
        /// </summary>
        public DigiMod2000Model()
            : base(
                version: "2000 HVIS",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiMod", "")
            )
        { }

        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // The local table is checked first, and the base lookup runs only on a miss because ||
            // short-circuits; local entries therefore override base entries for the same
            // descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

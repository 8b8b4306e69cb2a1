/*
 * Describes the 1500 DSP-D variant of BaseDigiModDspDModel through a fixed name, power module and
 * version string, plus a static table of numeric state details. The static constructor fills the
 * table once, before the class is first used. TryExtractStateDetails answers from that table and
 * passes unlisted descriptors to the base. Presets come from the caller, or from PresetHelper with
 * the "DigiModDspD" family and "1500" as arguments when none are given.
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
    public class DigiMod1500DspDModel : BaseDigiModDspDModel
    {
        #region static details
        /// <summary>
        /// This table belongs to this class alone, is written only in the static constructor and is
        /// read by every instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel

        public override string Name
        {
            get { return "DigiMod 1500 DSP-D"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // Same power module as the 1000 and 2004 classes; only the 2000HV classes differ.
                return PowerModuleType.DIGIMOD_400W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// This runs once before first use of the class. Dictionary.Add throws ArgumentException on
        /// a duplicate descriptor, which would fail type initialisation.
        /// </summary>
        static DigiMod1500DspDModel()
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

            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance,
                    3.0,
                    3.0,
                    92,
                    UnitMeasure.Volt)
                );

            // This RMS limiter entry has the same five numbers and unit in every model in this
            // document.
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

            // The third number here, 92, equals the output-voltage entry's third number, and the
            // bridge entry below uses twice it, 184.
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
        /// A bare new DigiMod1500DspDModel() binds to the parameterless overload below under C#
        /// overload rules, so this one receives presets only when they are passed explicitly.
        /// </summary>
        public DigiMod1500DspDModel(
            params PresetEntry[] defaultPresets
        )
            : base("1500 DSP-D", defaultPresets)
        { }

        /// <summary>
        /// The second PresetHelper argument is this model's number; the version string matches the
        /// params overload.
        /// </summary>
        public DigiMod1500DspDModel()
            : base(
                version: "1500 DSP-D",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiModDspD", "1500")
            )
        { }

        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // The local table takes precedence, and the base lookup runs only on a miss because ||
            // short-circuits. The result is true if either level knows the descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

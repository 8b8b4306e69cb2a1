/*
 * Describes one BaseDigiModModel variant through a fixed name, power module and version string,
 * plus a static table of numeric state details keyed by state descriptor. The static constructor
 * fills the table once, before the class is first used. TryExtractStateDetails checks that table
 * first and passes any descriptor it lacks to the base class. Default presets are either supplied
 * by the caller or, with no arguments, loaded through PresetHelper.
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
    public class DigiMod1000Model : BaseDigiModModel
    {
        #region static details
        /// <summary>
        /// The private per-class table for this model, which the static constructor alone writes
        /// and every instance reads; each model class here declares its own, so editing it changes
        /// no other model.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel
        public override string Name
        {
            get { return "DigiMod 1000 DSP-C"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // This is constant for the class; of the models in this document, only the two
                // 2000HV classes report DIGIMOD_800W.
                return PowerModuleType.DIGIMOD_400W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// C# runs this once, before the first instance is created or any static member is touched,
        /// so the table is complete before any lookup. Dictionary.Add throws on a repeated key, so
        /// each descriptor can appear only once.
        /// </summary>
        static DigiMod1000Model()
        {
            #region state detail registration
            m_StateDetailsRegister =
                new Dictionary<StateDescriptor, IStateDetails>();

            // Output current and voltage use NumericalStateDetails, with three numbers and a unit;
            // the limiter thresholds below use NumericalChangeableStateDetails, which takes two
            // more numbers.
            m_StateDetailsRegister.Add(
                OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputCurrentStateDescriptor.Instance,
                    3.0,
                    3.0,
                    28.0,
                    UnitMeasure.Ampere)
                );

            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance,
                    3.0,
                    3.0,
                    72.0,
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

            // The third number, 72, equals the output-voltage entry's third number, and the bridge
            // entry below uses twice it, 144.
            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterThresholdStateDescriptor.Instance,
                    40.0,
                    20.0,
                    72.0,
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
                    144.0,
                    1.0,
                    20.0,
                    UnitMeasure.Volt)
                );
            #endregion
        }

        /// <summary>
        /// This passes the given presets straight to the base. A plain new DigiMod1000Model() binds
        /// to the parameterless constructor instead, because C# prefers the normal form over the
        /// expanded params form; only an explicit empty array reaches this overload with no
        /// presets.
        /// </summary>
        public DigiMod1000Model(
            params PresetEntry[] defaultPresets
        )
            : base("1000 IS", defaultPresets)
        { }

        /// <summary>
        /// Presets are loaded again on every construction. The version string is the same as in the
        /// params overload and differs from Name.
        /// </summary>
        public DigiMod1000Model()
            : base(
                version: "1000 IS",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiMod", "")
            )
        { }


        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // Because || short-circuits, the base lookup runs only when this table has no entry,
            // so a local entry wins over any base entry for the same descriptor. On a miss,
            // TryGetValue sets details to null before the base call assigns it.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

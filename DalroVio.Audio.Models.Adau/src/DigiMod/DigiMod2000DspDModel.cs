/*
 * Describes the 2000HV DSP-D variant of BaseDigiModDspDModel through a fixed name, the larger
 * power module and a version string, plus a static table of numeric state details. The static
 * constructor fills the table once, before first use. TryExtractStateDetails answers from it and
 * defers unknown descriptors to the base class. With no arguments, presets come from PresetHelper
 * using the "DigiModDspD" family and "2000".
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
    public class DigiMod2000DspDModel : BaseDigiModDspDModel
    {
        #region static details
        /// <summary>
        /// This is the per-class table, filled once by the static constructor and shared by every
        /// instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel

        public override string Name
        {
            get { return "DigiMod 2000HV DSP-D"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // Among these models, only this class and DigiMod2000Model report DIGIMOD_800W.
                return PowerModuleType.DIGIMOD_800W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// This runs once before the type is first used. Dictionary.Add rejects a repeated
        /// descriptor by throwing, so each one is listed once.
        /// </summary>
        static DigiMod2000DspDModel()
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

            // This output-voltage entry's third number, 130, is the largest of the 400W and 800W
            // models here.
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
            // bridge entry below doubles it to 260.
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
        /// Under C# overload rules, a bare new DigiMod2000DspDModel() selects the parameterless
        /// overload, so this one is reached only with explicit presets, including an empty array.
        /// </summary>
        public DigiMod2000DspDModel(
            params PresetEntry[] defaultPresets
        )
            : base("2000 DSP-D", defaultPresets)
        { }

        /// <summary>
        /// The second PresetHelper argument is "2000", and the version string matches the params
        /// overload.
        /// </summary>
        public DigiMod2000DspDModel()
            : base(
                version: "2000 DSP-D",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiModDspD", "2000")
            )
        { }

        protected override bool TryExtractStateDetails(
           StateDescriptor descriptor,
           out IStateDetails details
        )
        {
            // Because || short-circuits, the local table takes precedence and the base is queried
            // only on a miss; the result is true if either has the descriptor.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

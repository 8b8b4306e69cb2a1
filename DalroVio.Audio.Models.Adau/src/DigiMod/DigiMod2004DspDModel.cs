/*
 * Describes the 2004 PFC2 DSP-D variant of BaseDigiModDspDModel through a fixed name, power module
 * and version string, plus a static table of numeric state details. Unlike the other five models
 * here, the table registers only four descriptors and has no bridge threshold entry. The static
 * constructor fills the table once, and TryExtractStateDetails defers every other descriptor,
 * including the bridge threshold, to the base class.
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
    public class DigiMod2004DspDModel : BaseDigiModDspDModel
    {
        #region static details
        /// <summary>
        /// This per-class table is filled once by the static constructor and shared by all
        /// instances.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;
        #endregion //static details

        #region BaseModel

        public override string Name
        {
            get { return "DigiMod 2004 PFC2 DSP-D"; }
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                // This reports DIGIMOD_400W, like the 1000 and 1500 classes.
                return PowerModuleType.DIGIMOD_400W;
            }
        }
        #endregion

        #region Descriptors

        /// <summary>
        /// This runs once before first use. Only four entries are added, so a lookup for
        /// PeakLimiterBridgeThresholdStateDescriptor falls through to the base.
        /// </summary>
        static DigiMod2004DspDModel()
        {
            #region state detail registration
            m_StateDetailsRegister =
                new Dictionary<StateDescriptor, IStateDetails>();

            // This output-current third number, 52, is the largest among the models here.
            m_StateDetailsRegister.Add(
                OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputCurrentStateDescriptor.Instance,
                    3.0,
                    3.0,
                    52.0,
                    UnitMeasure.Ampere)
                );

            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(
                    OutputVoltageStateDescriptor.Instance,
                    3.0,
                    3.0,
                    108.0,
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

            // This is the last entry; its third number, 108, equals the output-voltage entry's
            // third number.
            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    PeakLimiterThresholdStateDescriptor.Instance,
                    40.0,
                    20.0,
                    108.0,
                    1.0,
                    5.0,
                    UnitMeasure.Volt)
                );
            #endregion
        }

        /// <summary>
        /// A bare new DigiMod2004DspDModel() resolves to the parameterless overload, so this one
        /// gets presets only when they are passed explicitly.
        /// </summary>
        public DigiMod2004DspDModel(
            params PresetEntry[] defaultPresets
        )
            : base("2004 DSP-D", defaultPresets)
        { }

        /// <summary>
        /// The second PresetHelper argument is "2004", and the version string matches the params
        /// overload.
        /// </summary>
        public DigiMod2004DspDModel()
            : base(
                version: "2004 DSP-D",
                defaultPresets: PresetHelper.LoadDefaultPresets("DigiModDspD", "2004")
            )
        { }


        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // Because || short-circuits, the local table wins and the base is queried only on a
            // miss, which here includes the bridge threshold descriptor. On a miss, details is
            // null until the base call sets it.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

/*
 * Provides the common base for M-Drive DSP-L models. It fixes the power module type and display
 * name, passes "DSP-L" to BaseMDriveModel, and supplies state details for current, voltage and
 * limiter-threshold descriptors. A static register is built once and shared by all derived models.
 * TryExtractStateDetails checks that register first and falls back to the base model for any other
 * descriptor. Derived models either pass their own default presets or use the ones PresetHelper
 * loads.
 */
using DalroVio.Adau;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Entities.Components;
using System.Collections.Generic;
using DalroVio.Audio.Entities.Presets;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Adau.MDrive
{
    public abstract class BaseMDriveDspL : BaseMDriveModel
    {
        /// <summary>
        /// Filled only by the static constructor and afterwards only read, by
        /// TryExtractStateDetails.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_StateDetailsRegister;

        /// <summary>
        /// <c>BaseMDriveDspL</c> static constructor.
        /// </summary>
        static BaseMDriveDspL()
        {
            m_StateDetailsRegister = new Dictionary<StateDescriptor, IStateDetails>();
            // Dictionary.Add throws on a repeated key, so each descriptor may appear only once
            // here. A duplicate would make type initialization fail for every derived model.
            m_StateDetailsRegister.Add(
                OutputCurrentStateDescriptor.Instance,
                new NumericalStateDetails(OutputCurrentStateDescriptor.Instance, 3d, 3d, 200d, UnitMeasure.Ampere));
            m_StateDetailsRegister.Add(
                OutputVoltageStateDescriptor.Instance,
                new NumericalStateDetails(OutputVoltageStateDescriptor.Instance, 3d, 3d, 400d, UnitMeasure.Volt));

            m_StateDetailsRegister.Add(
                RMSLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterThresholdStateDescriptor.Instance, 13d, 13d, 10000d, 1d, 20d, UnitMeasure.Watt));

            m_StateDetailsRegister.Add(
                RMSLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(RMSLimiterBridgeThresholdStateDescriptor.Instance, 13d, 13d, 10000d, 1d, 20d, UnitMeasure.Watt));

            m_StateDetailsRegister.Add(
                PeakLimiterThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterThresholdStateDescriptor.Instance, 20d, 15d, 400d, 1d, 5d, UnitMeasure.Volt));

            m_StateDetailsRegister.Add(
                PeakLimiterBridgeThresholdStateDescriptor.Instance,
                new NumericalChangeableStateDetails(PeakLimiterBridgeThresholdStateDescriptor.Instance, 40d, 15d, 400d, 1d, 20d, UnitMeasure.Volt));
        }

        /// <summary>
        /// <c>BaseMDriveDspL</c> constructor.
        /// </summary>
        /// <param name="defaultPresets">List of default <c>PresetEntry</c>s.</param>
        protected BaseMDriveDspL(params PresetEntry[] defaultPresets)
            : base("DSP-L", defaultPresets)
        {
        }

        /// <summary>
        /// <c>BaseMDriveDspL</c> constructor.
        /// </summary>
        protected BaseMDriveDspL()
            : base("DSP-L", PresetHelper.LoadDefaultPresets("DspLite", "M-DriveDSP-L"))
        {
        }

        public override PowerModuleType PowerModule
        {
            get
            {
                return PowerModuleType.Adau_MDriveDspL;
            }
        }

        public override string Name
        {
            get
            {
                return "M-Drive DSP-L";
            }
        }

        #region  BaseMDriveModel

        /// <see cref="BaseMDriveModel.TryExtractStateDetails" />
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Because of short-circuit evaluation, the base is asked only when the register has no
            // entry, so these entries take precedence over any the base defines for the same
            // descriptor. On a miss, TryGetValue sets details to null before the base call
            // overwrites it.
            return m_StateDetailsRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    public class T304NoDante : TSeriesNoDante
    {
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// Yields "T-4-1", unlike the "304" given to the base; channel counts are not overridden
        /// here, so they come from the base class.
        /// </summary>
        public override string SnapshotModel => string.Format("T-{0}-{1}", 4, 1);

        static T304NoDante()
        {
            // Ranges, steps and units match the two-channel model entry for entry.
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.Amplifier] = new NumericalChangeableStateDetails(min: 0, max: 100, step: 0.1, decimals: 1, flagValue: 0.0, unit: UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.MainsCurrent] = new NumericalChangeableStateDetails(min: 0, max: 142, step: 0.1, decimals: 1, flagValue: 0.0, unit: UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.MainsVoltage] = new NumericalChangeableStateDetails(min: 0, max: 142, step: 0.1, decimals: 1, flagValue: 0.0, unit: UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.PowerTransistorTemperature] = new NumericalChangeableStateDetails(min: 0, max: 2000, step: 0.1, decimals: 1, flagValue: 0.0, unit: UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.SupplyVoltage] = new NumericalChangeableStateDetails(min: 0, max: 30, step: 0.1, decimals: 1, flagValue: 0.0, unit: UnitMeasure.Volt),
            };

            // Mains current limit in whole amperes, 3 to 9, with the safety maximum at the upper
            // bound.
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(descriptor: MaxMainsCurrentStateDescriptor.Instance, max: 9, min: 3, maxSafety: 9, step: 1, decimals: 3, unit: UnitMeasure.Ampere),
            };
        }

        public T304NoDante() : base(model: "T304-T304", snapshotModel: "304")
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Local entries take precedence over the base class, which is consulted only on a
            // miss.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Enum-keyed lookup with the same local-first order.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}

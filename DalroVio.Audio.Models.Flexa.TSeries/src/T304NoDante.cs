/*
 * Supplies model-specific data for a TSeriesNoDante device: a formatted snapshot model name and
 * state details held in two static dictionaries that the static constructor builds once. The
 * channel counts are not overridden here, so they come from the base class. Both
 * TryExtractStateDetails overloads check their own dictionary first and fall back to the base
 * lookup only on a miss, so an entry here overrides any base entry with the same key.
 */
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
        /// <summary>
        /// Keys are boxed enum values, so a lookup matches only when both the enum type and the
        /// value are equal.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        /// <summary>
        /// Formats 4 and 1 into the pattern, giving "T-4-1".
        /// </summary>
        public override string SnapshotModel => string.Format("T-{0}-{1}", 4, 1);

        /// <summary>
        /// Runs once, before the type is first used, so both registers exist before any lookup.
        /// </summary>
        static T304NoDante()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>()
            {
                [StateDetailsMaxSupportedThresholdEnum.Amplifier] = new NumericalChangeableStateDetails(0.0, 0, 100, 0.1, 1, UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.MainsCurrent] = new NumericalChangeableStateDetails(0.0, 0, 142, 0.1, 1, UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.MainsVoltage] = new NumericalChangeableStateDetails(0.0, 0, 142, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.PowerTransistorTemperature] = new NumericalChangeableStateDetails(0.0, 0, 2000, 0.1, 1, UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.SupplyVoltage] = new NumericalChangeableStateDetails(0.0, 0, 30, 0.1, 1, UnitMeasure.Volt),
            };

            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>()
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 9, 3, 9, 1, 3, UnitMeasure.Ampere),
            };
        }

        public T304NoDante() : base(model: "T304-T304", snapshotModel: "304")
        {
        }

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // Because || short-circuits, the base runs only when this register has no entry; a
            // null descriptor makes TryGetValue throw ArgumentNullException.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The enum register here wins; the base fills details only when it has no matching
            // key.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                || base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}

/*
 * Supplies one amplifier model's state detail values and lets them take precedence over those of
 * the base model class. The static constructor fills three tables once, before any instance is
 * used: one keyed by enum id, one by state descriptor, and one keyed by component type and then by
 * enum id. Each TryExtractStateDetails override checks its own table first and asks the base class
 * only when that lookup misses.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.TSeries
{
    public class T904NoDante : TSeriesNoDante
    {
        #region ~ Fields ~

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Outer key is the exact component type passed as forType, so an entry for a type does not
        /// apply to its subclasses.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion


        #region ~ Properties ~

        /// <summary>
        /// Both interpolated values are constants, so this always yields "T-4-6".
        /// </summary>
        public override String SnapshotModel => $"T-{4}-{6}";

        #endregion


        #region ~ Constructors ~

        static T904NoDante()
        {
            m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
            {
                [StateDetailsMaxSupportedThresholdEnum.Power] = new NumericalChangeableStateDetails(0, 0, 120, 0.1, 1, UnitMeasure.Watt),
                [StateDetailsMaxSupportedThresholdEnum.Current] = new NumericalChangeableStateDetails(0, 0, 175, 0.1, 1, UnitMeasure.Ampere),
                [StateDetailsMaxSupportedThresholdEnum.Voltage] = new NumericalChangeableStateDetails(0, 0, 175, 0.1, 1, UnitMeasure.Volt),
                [StateDetailsMaxSupportedThresholdEnum.Temperature] = new NumericalChangeableStateDetails(0, 0, 2000, 0.1, 1, UnitMeasure.Celsius),
                [StateDetailsMaxSupportedThresholdEnum.Excursion] = new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt)
            };
            m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                [MaxMainsCurrentStateDescriptor.Instance] = new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 15, 5, 15, 1, 2, UnitMeasure.Ampere)
            };
            // Only Way components get these limiter and mute release values; other types fall
            // through to the base lookup.
            m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
            {
                [typeof(Way)] = new Dictionary<Enum, IStateDetails>
                {
                    [(BaseSignalOutput.StateDetailsEnum.Limiter)] = new NumericalChangeableStateDetails(0, 0, 120, 0.01, 5, UnitMeasure.Volt),
                    [(BaseSignalOutput.StateDetailsEnum.MuteRelease)] = new NumericalChangeableStateDetails(0, 0, 170, 0.01, 5, UnitMeasure.Volt)
                }
            };
        }

        public T904NoDante() : base("T904-T904", "904")
        {
        }

        #endregion


        #region ~ Methods ~

        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // Both lookups must hit; a Way request for an id missing from the inner table still
            // goes to the base class.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var overrrideRegister) && overrrideRegister.TryGetValue(stateDetailsId, out details)) return true;
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // The short-circuiting || calls the base class only when this table has no entry, and
            // the base call then overwrites details.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);
        }

        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // Same precedence for plain enum ids, such as the maximum power, current, voltage,
            // temperature and excursion entries built above.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion
    }
}

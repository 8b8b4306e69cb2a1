/*
 * Supplies the 12K variant of the Nova4XL model with its own state-detail tables, answering
 * lookups from them before deferring to Nova4XLBasedModel. Three static dictionaries hold the
 * entries: one keyed by state descriptor, one keyed by component type and then enum id, and one
 * keyed by enum id alone. Each TryExtractStateDetails override reads its matching table and, on a
 * miss, calls the base overload with the same arguments. An entry here therefore shadows the base,
 * while other ids still resolve through it. The tables are built once per type and shared by all
 * instances.
 */
using System;
using System.Collections.Generic;

using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Properties;
using DalroVio.Entities;
using DalroVio.Audio.Models.Components.Descriptors;

using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Globalization;
using DalroVio.Entities.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Common.Flexa;

namespace DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Dante
{
    /// <summary>
    /// The constructor only forwards "12K" to the base; the differences from the other variants
    /// live in the tables and overrides below.
    /// </summary>
    public class Nova4XL12KModel
        : Nova4XLBasedModel
    { public Nova4XL12KModel()
            : base("12K") { }

        #region Local Members
        /// <summary>
        /// Holds one entry whose details object also receives
        /// MaxMainsCurrentStateDescriptor.Instance as its first argument. Collection initializers
        /// call Add, so a repeated key would throw during static initialisation and make the type
        /// unusable on first access.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new() 
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 19, 4, 19, 1, 3, UnitMeasure.Ampere) },
        };
        /// <summary>
        /// Only typeof(Way) is registered, and Type keys match exactly, so a subclass of Way misses
        /// here and falls through to the base. Boxed enum keys compare by enum type and value, so
        /// LongTermPowerLimit from OutputProcessingLine.StateDetailsEnum stays distinct from
        /// same-named members of other enums.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new() 
        {
            { typeof(Way),
                new Dictionary<Enum, IStateDetails>
                {
                    {
                        DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.PeakThreshold,
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            195,
                            0.01,
                            5,
                            UnitMeasure.Volt
                        )
                    },
                    {
                        DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.OutputVoltageLimit,
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            195,
                            0.01,
                            5,
                            UnitMeasure.Volt
                        )
                    },
                    { OutputProcessingLine.StateDetailsEnum.LongTermPowerLimit, new NumericalChangeableStateDetails(0, 0, 4000, 1, 50, UnitMeasure.Watt) },
                    {
                        DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.OutputCurrentLimit, 
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            70,
                            0.01,
                            2,
                            UnitMeasure.Ampere
                        )
                    },
                    {
                        DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.ImpedanceLowerLimit,
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            70,
                            0.01,
                            2,
                            UnitMeasure.Ampere
                        )
                    },
                }
            },
        };
        /// <summary>
        /// Type-independent table for the two-argument enum overload. All five entries pass 0.1 as
        /// the fourth argument, where the Way overrides pass 0.01, or 1 for power.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            {
                StateDetailsMaxSupportedThresholdEnum.AES67RTPSignalOut,
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    195,
                    0.1,
                    1,
                    UnitMeasure.Volt
                )
            },
            {
                StateDetailsMaxSupportedThresholdEnum.BridgePeakVoltageLimit,
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    195,
                    0.1,
                    1,
                    UnitMeasure.Volt
                )
            },
            {
                StateDetailsMaxSupportedThresholdEnum.LongTermBridgeVoltageLimit,
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    195,
                    0.1,
                    1,
                    UnitMeasure.Volt
                )
            },
            {
                StateDetailsMaxSupportedThresholdEnum.LongTermPowerLimit, 
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    4000,
                    0.1,
                    1,
                    UnitMeasure.Watt
                )
            },
            {
                StateDetailsMaxSupportedThresholdEnum.LongTermBridgeMinPowerLoadLimit, 
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    70,
                    0.1,
                    1,
                    UnitMeasure.Ampere
                )
            },
        };
        #endregion

        #region Local Methods
        /// <summary>
        /// A local hit short-circuits the ||, so the base is asked only for descriptors other than
        /// the max-mains-current one.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) 
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // Probes the type first, then the id. If the type is Way but the id is not among its
            // five entries, the inner TryGetValue leaves details null and returns false, and the
            // base call below overwrites it.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var currentRegister)
                && currentRegister.TryGetValue(stateDetailsId, out details)) 
            { 
                return true;
            }

            // Reached for every type other than Way and for Way ids not overridden here; the base
            // result passes through as is.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details); 
        }

        /// <summary>
        /// Same local-first order: StateDetailsMaxSupportedThresholdEnum.BridgePeakVoltageLimit
        /// returns the 195 Volt entry without touching the base, while any other id gets whatever
        /// the base overload yields.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) 
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion
    }
}

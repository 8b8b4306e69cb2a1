/*
 * Supplies the 5K variant of the Nova4XL model through three static tables that are searched
 * before Nova4XLBasedModel. Descriptor lookups, type-scoped enum lookups and plain enum lookups
 * each have their own override and table. Each override tries its table first and falls back to
 * the matching base overload on a miss. Compared with the 12K and 16K models, the numbers are
 * lower: 150 for voltage, 1800 for power and 50 for current. The mains entry also differs in every
 * argument but the first and the unit.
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
    /// Hands "5K" to the base constructor; nothing else happens at construction.
    /// </summary>
    public class Nova4XL5KModel
        : Nova4XLBasedModel
    { public Nova4XL5KModel()
            : base("5K") { }

        #region Local Members
        /// <summary>
        /// The single mains entry passes 10, 2, 10, 1, 1 where the larger variants pass 19, 4, 19,
        /// 1, 3. Duplicate keys in this initializer would throw while the static field is being
        /// initialised.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new() 
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 10, 2, 10, 1, 1, UnitMeasure.Ampere) },
        };
        /// <summary>
        /// Keyed by the exact Way type, so requests for other types, subclasses included, never see
        /// these five entries. Enum keys from different enum types stay separate even when their
        /// member names match.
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
                            150,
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
                            150,
                            0.01,
                            5,
                            UnitMeasure.Volt
                        )
                    },
                    { OutputProcessingLine.StateDetailsEnum.LongTermPowerLimit, new NumericalChangeableStateDetails(0, 0, 1800, 1, 50, UnitMeasure.Watt) },
                    {
                        DalroVio.Audio.Common.BaseSignalOutput.StateDetailsEnum.OutputCurrentLimit, 
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            50,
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
                            50,
                            0.01,
                            2,
                            UnitMeasure.Ampere
                        )
                    },
                }
            },
        };
        /// <summary>
        /// Fallback table for enum-only requests. Its fourth argument is 0.1 throughout, versus
        /// 0.01 or 1 in the Way overrides, so the two tables describe same-named ids with different
        /// objects.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            {
                StateDetailsMaxSupportedThresholdEnum.AES67RTPSignalOut,
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    150,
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
                    150,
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
                    150,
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
                    1800,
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
                    50,
                    0.1,
                    1,
                    UnitMeasure.Ampere
                )
            },
        };
        #endregion

        #region Local Methods
        /// <summary>
        /// A match on the max-mains-current key returns at once; every other descriptor is resolved
        /// by the base overload.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) 
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // Checks the type, then the id. When Way is found but the id is not, details is left
            // null by the inner lookup and is then reassigned by the base call.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var currentRegister)
                && currentRegister.TryGetValue(stateDetailsId, out details)) 
            { 
                return true;
            }

            // Any type except Way, and any Way id without a local override, is resolved by the
            // base with the same arguments.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details); 
        }

        /// <summary>
        /// Local table first: StateDetailsMaxSupportedThresholdEnum.AES67RTPSignalOut returns the
        /// 150 Volt entry directly, while unknown ids fall through to the base result.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) 
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion
    }
}

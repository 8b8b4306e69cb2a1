/*
 * Supplies the 16K variant of the Nova4XL model, keeping three static lookup tables that take
 * priority over Nova4XLBasedModel. A caller's request goes to the override matching its key shape
 * (descriptor, enum id with a component type, or enum id alone). That override returns the local
 * entry if one exists and otherwise delegates to the same base overload. The tables have the same
 * keys as the other Nova4XL Dante variants; only some numbers differ, such as 220 and 5200 here
 * against 195 and 4000 in the 12K model.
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
    /// Passes "16K" to the base constructor and does nothing else.
    /// </summary>
    public class Nova4XL16KModel
        : Nova4XLBasedModel
    { public Nova4XL16KModel()
            : base("16K") { }

        #region Local Members
        /// <summary>
        /// The max-mains-current entry carries the same arguments as the 12K model: 19, 4, 19, 1, 3
        /// in amperes. Being static readonly, it is created once when the type initialises and
        /// shared by every instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new() 
        {
            { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 19, 4, 19, 1, 3, UnitMeasure.Ampere) },
        };
        /// <summary>
        /// Overrides apply only when the requested type is exactly Way; any other Type, including a
        /// derived one, skips this table. The inner keys mix BaseSignalOutput and
        /// OutputProcessingLine enums, and boxed enums compare by type and value, so they never
        /// collide.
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
                            220,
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
                            220,
                            0.01,
                            5,
                            UnitMeasure.Volt
                        )
                    },
                    { OutputProcessingLine.StateDetailsEnum.LongTermPowerLimit, new NumericalChangeableStateDetails(0, 0, 5200, 1, 50, UnitMeasure.Watt) },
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
        /// Enum-only table with five keys. Voltage entries use 220, the power entry 5200, and the
        /// last entry is in amperes with 70.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            {
                StateDetailsMaxSupportedThresholdEnum.AES67RTPSignalOut,
                new NumericalChangeableStateDetails(
                    0,
                    0,
                    220,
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
                    220,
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
                    220,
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
                    5200,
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
        /// Returns the local entry when the descriptor matches; otherwise the out value and result
        /// come wholly from the base.
        /// </summary>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) 
            => m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // Both lookups must succeed to answer locally. A Way request for an id outside the
            // five overrides makes the inner TryGetValue set details to null, which the base call
            // then replaces.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var currentRegister)
                && currentRegister.TryGetValue(stateDetailsId, out details)) 
            { 
                return true;
            }

            // Handles types other than Way and un-overridden Way ids by handing the same arguments
            // to the base.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details); 
        }

        /// <summary>
        /// For example, StateDetailsMaxSupportedThresholdEnum.LongTermPowerLimit yields the 5200
        /// Watt entry here. OutputProcessingLine.StateDetailsEnum.LongTermPowerLimit is a different
        /// key, so it is absent from this table and goes to the base.
        /// </summary>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) 
            => m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
        #endregion
    }
}

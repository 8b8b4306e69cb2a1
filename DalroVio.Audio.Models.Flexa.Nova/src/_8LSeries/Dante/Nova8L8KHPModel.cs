/*
 * Supplies enum-keyed state-detail tables for a Nova8LBasedModel subclass that passes "8K-HP" to
 * its base constructor, consulting them ahead of the base class. It has no descriptor table and no
 * StateDescriptor override, so descriptor lookups are answered by the inherited implementation
 * alone. The static constructor builds a model-wide table and a Way-specific table once per type;
 * the two TryExtractStateDetails overrides read them and fall back to the base on a miss. Its
 * values match the 8K model except for power, which uses 2500 in place of 2000.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Dante
{
    public class Nova8L8KHPModel : Nova8LBasedModel
    {
        ///////////////////////////////////////////
        // Static Structures
        ///////////////////////////////////////////

        #region STATIC STRUCTURES

        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;

        /// <summary>
        /// Entries for untyped lookups, shared by every instance and never modified after the
        /// static constructor.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion STATIC STRUCTURES

        ///////////////////////////////////////////
        // Static Constructor
        ///////////////////////////////////////////

        #region STATIC CONSTRUCTOR

        static Nova8L8KHPModel()
        {
            // The tables are independent, so filling this one before the override table has no
            // effect on lookups. Initializer Add calls mean a duplicated id would throw during
            // type initialization. OUTPUT_MAX_POWER uses 2500 here and LIMITS_SETTING_CURRENT 48,
            // the same current as the 8K model.
            m_stateDetailsRegister
                = new Dictionary<Enum, IStateDetails>
                {
                    {
                        StateDetailsMaxSupportedThresholdEnum.AC_MAINS_VOLTAGE, new NumericalChangeableStateDetails(
                            0,
                            0,
                            160,
                            0.1,
                            1,
                            UnitMeasure.Volt
                        )
                    },

                    {
                        StateDetailsMaxSupportedThresholdEnum.CH_1_VOLTAGE, new NumericalChangeableStateDetails(
                            0,
                            0,
                            160,
                            0.1,
                            1,
                            UnitMeasure.Volt
                        )
                    },

                    {
                        StateDetailsMaxSupportedThresholdEnum.CH_2_VOLTAGE, new NumericalChangeableStateDetails(
                            0,
                            0,
                            160,
                            0.1,
                            1,
                            UnitMeasure.Volt
                        )
                    },

                    {
                        StateDetailsMaxSupportedThresholdEnum.OUTPUT_MAX_POWER, new NumericalChangeableStateDetails(
                            0,
                            0,
                            2500,
                            0.1,
                            1,
                            UnitMeasure.Watt
                        )
                    },

                    {
                        StateDetailsMaxSupportedThresholdEnum.LIMITS_SETTING_CURRENT,
                        new NumericalChangeableStateDetails(
                            0,
                            0,
                            48,
                            0.1,
                            1,
                            UnitMeasure.Ampere
                        )
                    }
                };

            // Only Way is keyed, and Type keys compare by identity, so derived types miss. Keys
            // from Common.BaseSignalOutput.StateDetailsEnum and
            // OutputProcessingLine.StateDetailsEnum share one dictionary without clashing because
            // boxed enums compare type as well as value. MAX_POWER carries 2500 with 1 and 50, and
            // the current thresholds carry 48 with 0.01 and 2.
            m_stateDetailsOverrideRegister
                = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
                {
                    {
                        typeof(Way), new Dictionary<Enum, IStateDetails>
                        {
                            {
                                Common.BaseSignalOutput.StateDetailsEnum.HI_TH_1,
                                new NumericalChangeableStateDetails(
                                    0,
                                    0,
                                    160,
                                    0.01,
                                    5,
                                    UnitMeasure.Volt
                                )
                            },
                            {
                                Common.BaseSignalOutput.StateDetailsEnum.TH_1,
                                new NumericalChangeableStateDetails(
                                    0,
                                    0,
                                    160,
                                    0.01,
                                    5,
                                    UnitMeasure.Volt
                                )
                            },


                            {
                                OutputProcessingLine.StateDetailsEnum.MAX_POWER,
                                new NumericalChangeableStateDetails(
                                    0,
                                    0,
                                    2500,
                                    1,
                                    50,
                                    UnitMeasure.Watt
                                )
                            },

                            {
                                Common.BaseSignalOutput.StateDetailsEnum.HI_TH_2,
                                new NumericalChangeableStateDetails(
                                    0,
                                    0,
                                    48,
                                    0.01,
                                    2,
                                    UnitMeasure.Ampere
                                )
                            },
                            {
                                Common.BaseSignalOutput.StateDetailsEnum.TH_2,
                                new NumericalChangeableStateDetails(
                                    0,
                                    0,
                                    48,
                                    0.01,
                                    2,
                                    UnitMeasure.Ampere
                                )
                            }
                        }
                    }
                };
        }

        #endregion STATIC CONSTRUCTOR

        ///////////////////////////////////////////
        // Constructors
        ///////////////////////////////////////////

        #region CONSTRUCTORS

        public Nova8L8KHPModel() : base("8K-HP")
        {
        }

        #endregion CONSTRUCTORS

        ///////////////////////////////////////////
        // Private And Protected Methods
        ///////////////////////////////////////////

        #region PRIVATE AND PROTECTED METHODS

        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            Type forType,
            out IStateDetails details
        )
        {
            // Succeeds only when forType is exactly Way and the id is one of its five keys; for
            // example MAX_POWER for Way returns the 2500 W entry. A null forType throws from the
            // outer dictionary.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var stateDetailsByIds)
                && stateDetailsByIds.TryGetValue(stateDetailsId, out details))
            {
                // The base is skipped, so this entry shadows any base entry for the same type and
                // id.
                return true;
            }

            // Handles an unregistered type or an id missing from the Way table; the base assigns
            // details.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// Untyped lookup over the model-wide table only; the Way overrides play no part here.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            out IStateDetails details
        )
        {
            // Local first, base second via short-circuit ||, e.g. CH_2_VOLTAGE returns the 160 V
            // entry and an unlisted id is resolved by the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                   || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion PRIVATE AND PROTECTED METHODS
    }
}

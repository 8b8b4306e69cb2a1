/*
 * Supplies enum-keyed state-detail tables for a Nova8LBasedModel subclass that passes "8K" to its
 * base constructor, consulting them before the base class. It keeps no descriptor table and leaves
 * the StateDescriptor lookup to the inherited implementation. The static constructor fills a
 * model-wide table and a Way-specific table once, and the two TryExtractStateDetails overrides
 * return a local hit directly or fall back to the base. Apart from power values of 2000 in place
 * of 2500, the tables match the 8K-HP model entry for entry.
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
    public class Nova8L8KModel : Nova8LBasedModel
    {
        ///////////////////////////////////////////
        // Static Structures
        ///////////////////////////////////////////

        #region STATIC STRUCTURES

        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;

        /// <summary>
        /// Model-wide entries for lookups made without a component type; all instances share them.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion STATIC STRUCTURES

        ///////////////////////////////////////////
        // Static Constructor
        ///////////////////////////////////////////

        #region STATIC CONSTRUCTOR

        static Nova8L8KModel()
        {
            // Five entries built with Add, so repeating an id would throw when the type
            // initializes and break every use of the class. OUTPUT_MAX_POWER carries 2000 and
            // LIMITS_SETTING_CURRENT 48, while the three voltage entries repeat 0, 0, 160, 0.1, 1.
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
                            2000,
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

            // The Way table shares the model's third-position values: 160 for the voltage
            // thresholds, 2000 for MAX_POWER, 48 for the current thresholds. Its keys from two
            // enum types coexist because boxed enum equality includes the enum type, and Type
            // identity means only Way itself, not a derived type, finds them.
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
                                    2000,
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

        public Nova8L8KModel() : base("8K")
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
            // Both dictionary hits are needed; for example HI_TH_1 for Way yields the 160 V entry,
            // while the same id for any other type reaches the base. A null forType makes the
            // dictionary throw ArgumentNullException.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var stateDetailsByIds)
                && stateDetailsByIds.TryGetValue(stateDetailsId, out details))
            {
                // Returning here hides any base entry for the same type and id.
                return true;
            }

            // Reached for an unregistered type or an unlisted id; the base sets details and
            // decides the result.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// Reads only the model-wide table, so a typed request for Way and an untyped request can
        /// be answered from different entries.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            out IStateDetails details
        )
        {
            // Short-circuit order makes a local entry win, e.g. LIMITS_SETTING_CURRENT yields 48 A
            // here, and unlisted ids are resolved by the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                   || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion PRIVATE AND PROTECTED METHODS
    }
}

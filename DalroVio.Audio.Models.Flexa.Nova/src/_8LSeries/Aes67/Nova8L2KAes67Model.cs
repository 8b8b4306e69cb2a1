/*
 * Holds fixed state-detail tables for a Nova8LAes67BasedModel subclass that passes "2K" to its
 * base constructor, and answers the three TryExtractStateDetails lookups from those tables before
 * deferring to the base. A static constructor fills three shared dictionaries once per type: one
 * keyed by StateDescriptor, one keyed by enum id alone, and one keyed first by component Type and
 * then by enum id. Each override checks its own dictionary and calls the base only on a miss, so
 * any entry here shadows whatever the base would return for the same key. Instances hold no state
 * of their own; every instance reads the same static tables.
 */
using System;
using System.Collections.Generic;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;

namespace DalroVio.Audio.Models.Flexa.Nova._8LSeries.Aes67
{
    public class Nova8L2KAes67Model : Nova8LAes67BasedModel
    {
        ///////////////////////////////////////////
        // Static Structures
        ///////////////////////////////////////////

        #region STATIC STRUCTURES

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;

        /// <summary>
        /// Two-level table: the outer key is the exact component Type a lookup is made for, the
        /// inner key is the state id. Type keys compare by identity, so only typeof(Way) itself
        /// matches; a type derived from Way finds nothing here and goes to the base lookup.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;

        /// <summary>
        /// Model-wide entries, consulted when a state id is asked for without a component type;
        /// filled once in the static constructor and shared by every instance.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion STATIC STRUCTURES

        ///////////////////////////////////////////
        // Static Constructor
        ///////////////////////////////////////////

        #region STATIC CONSTRUCTOR

        static Nova8L2KAes67Model()
        {
            // Collection initializers call Add, so a duplicate key in any of these tables throws
            // while the type initializes, and every later use of the class then fails with
            // TypeInitializationException. The descriptor table has a single entry for
            // MaxMainsCurrentStateDescriptor.Instance, which is also passed as the first
            // constructor argument; the 4K model builds the same entry with 11 where this one has
            // 6 in the second and fourth arguments.
            m_stateDetailsDescriptorRegister
                = new Dictionary<StateDescriptor, IStateDetails>
                {
                    {
                        MaxMainsCurrentStateDescriptor.Instance,
                        new NumericalChangeableStateDetails(
                            MaxMainsCurrentStateDescriptor.Instance,
                            6,
                            4,
                            6,
                            1,
                            3,
                            UnitMeasure.Ampere
                        )
                    }
                };

            // Five entries; AC_MAINS_VOLTAGE and both channel voltages share identical arguments,
            // while OUTPUT_MAX_POWER carries 500 with Watt and LIMITS_SETTING_CURRENT carries 30
            // with Ampere in the third position. The 4K, 8K and 8K-HP models put 1000, 2000 and
            // 2500 W and 40, 48 and 48 A in that same position.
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
                            500,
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
                            30,
                            0.1,
                            1,
                            UnitMeasure.Ampere
                        )
                    },
                };

            // Only Way has overrides. Its inner dictionary mixes keys from
            // Common.BaseSignalOutput.StateDetailsEnum and OutputProcessingLine.StateDetailsEnum;
            // boxed enum keys compare by enum type as well as value, so members of different enums
            // never collide even when their underlying numbers match. MAX_POWER repeats the 500 W
            // of the model-wide OUTPUT_MAX_POWER but with 1 and 50 where that entry has 0.1 and 1.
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
                                    500,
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
                                    30,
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
                                    30,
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

        public Nova8L2KAes67Model() : base("2K")
        {
        }

        #endregion CONSTRUCTORS

        ///////////////////////////////////////////
        // Private And Protected Methods
        ///////////////////////////////////////////

        #region PRIVATE AND PROTECTED METHODS

        #region OVERRIDE METHODS

        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // The local table is checked first and || short-circuits, so the base is asked only on
            // a miss; the base call then overwrites the default that the failed TryGetValue left
            // in details. A null descriptor makes the dictionary throw ArgumentNullException
            // before the base is reached.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                   || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Resolves a state id for a given component type: a per-type override wins, otherwise the
        /// base decides. For example, a Way asking for HI_TH_1 gets the entry built above with 160
        /// and Volt, while any other type goes straight to the base.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            Type forType,
            out IStateDetails details
        )
        {
            // Both lookups must hit. A known type with an unknown id, such as Way with an id
            // outside the five registered, still falls through to the base. A null forType makes
            // the outer dictionary throw ArgumentNullException.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var stateDetailsByIds)
                && stateDetailsByIds.TryGetValue(stateDetailsId, out details))
            {
                // Returning here skips the base entirely, so any base entry for the same type and
                // id is never seen.
                return true;
            }

            // Reached on either miss; the base must assign details, which replaces the default a
            // failed inner lookup may have left.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// Serves ids asked for without a component type; this path never reads the per-type table,
        /// so the Way overrides have no effect on it.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            out IStateDetails details
        )
        {
            // Same first-hit order as the descriptor overload. CH_1_VOLTAGE returns the local
            // entry, while an id not among the five local keys is resolved entirely by the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                   || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion OVERRIDE METHODS

        #endregion PRIVATE AND PROTECTED METHODS
    }
}

/*
 * Supplies state-detail tables for a Nova8LBasedModel subclass that passes "4K" to its base
 * constructor, and answers each TryExtractStateDetails overload from them before falling back to
 * the base class. Three static dictionaries are filled once, in the static constructor, before the
 * type is first used: a descriptor table, a model-wide table keyed by enum id, and a
 * per-component-type table keyed by Type and then by enum id. Lookups read these tables and never
 * change them, so every instance sees the same entries and none of them can differ between
 * instances. A hit in a local table always takes precedence over the base for the same key.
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
    public class Nova8L4KModel : Nova8LBasedModel
    {
        ///////////////////////////////////////////
        // Static Structures
        ///////////////////////////////////////////

        #region STATIC STRUCTURES

        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister;
        /// <summary>
        /// Outer key is the component Type passed to the typed lookup; only typeof(Way) is
        /// registered, and because Type keys compare by identity a derived type does not match it.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister;

        /// <summary>
        /// Enum-keyed entries for lookups made without a component type; shared by all instances
        /// and built once.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister;

        #endregion STATIC STRUCTURES

        ///////////////////////////////////////////
        // Static Constructor
        ///////////////////////////////////////////

        #region STATIC CONSTRUCTOR

        static Nova8L4KModel()
        {
            // Single descriptor entry for MaxMainsCurrentStateDescriptor.Instance, with the
            // instance also handed to the details constructor as its first argument. Compared with
            // the 2K model, the second and fourth arguments are 11 instead of 6 while 4, 1, 3 and
            // Ampere stay the same. Because the initializer uses Add, a repeated key would throw
            // during type initialization and leave the class unusable.
            m_stateDetailsDescriptorRegister
                = new Dictionary<StateDescriptor, IStateDetails>
                {
                    {
                        MaxMainsCurrentStateDescriptor.Instance,
                        new NumericalChangeableStateDetails(
                            MaxMainsCurrentStateDescriptor.Instance,
                            11,
                            4,
                            11,
                            1,
                            3,
                            UnitMeasure.Ampere
                        )
                    }
                };

            // AC mains and both channel voltages use identical arguments (0, 0, 160, 0.1, 1,
            // Volt); only OUTPUT_MAX_POWER with 1000 and LIMITS_SETTING_CURRENT with 40 differ
            // from the 2K model, where the same positions hold 500 and 30.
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
                            1000,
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
                            40,
                            0.1,
                            1,
                            UnitMeasure.Ampere
                        )
                    },
                };

            // Overrides apply only when the lookup names Way. The keys come from two enum types,
            // Common.BaseSignalOutput.StateDetailsEnum and OutputProcessingLine.StateDetailsEnum,
            // and cannot clash because boxed enums compare type and value. The third-position
            // values track the model-wide table: MAX_POWER uses 1000 like OUTPUT_MAX_POWER, and
            // HI_TH_2/TH_2 use 40 like LIMITS_SETTING_CURRENT, but with finer values in the later
            // positions (0.01 with 5 or 2, and 1 with 50 for power).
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
                                    1000,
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
                                    40,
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
                                    40,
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

        public Nova8L4KModel() : base("4K")
        {
        }

        #endregion CONSTRUCTORS

        ///////////////////////////////////////////
        // Private And Protected Methods
        ///////////////////////////////////////////

        #region PRIVATE AND PROTECTED METHODS

        protected override bool TryExtractStateDetails(
            StateDescriptor descriptor,
            out IStateDetails details
        )
        {
            // Looks in the local descriptor table first; on a miss || falls through to the base,
            // whose result and details replace the default left by the failed TryGetValue. Passing
            // null throws ArgumentNullException from the dictionary.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details)
                   || base.TryExtractStateDetails(descriptor, out details);
        }

        /// <summary>
        /// Typed lookup: the Way overrides win for the five ids registered; every other type/id
        /// pair is answered by the base.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            Type forType,
            out IStateDetails details
        )
        {
            // The inner lookup runs only when the outer one found the type, so for any type other
            // than Way the id is never checked here. For example, TH_2 for Way yields the 40 A
            // entry, while TH_2 for another type goes to the base. A null forType throws here.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out var stateDetailsByIds)
                && stateDetailsByIds.TryGetValue(stateDetailsId, out details))
            {
                // details holds the inner dictionary's value; the base is not consulted, so its
                // entry for the same key stays hidden.
                return true;
            }

            // Covers both misses, an unregistered type or a Way id not in the inner table; the
            // base must set details.
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// Untyped lookup; it reads only the model-wide table and never the Way overrides, so it
        /// can return a different entry than the typed lookup does for a related id.
        /// </summary>
        protected override bool TryExtractStateDetails(
            Enum stateDetailsId,
            out IStateDetails details
        )
        {
            // A local hit returns at once; for example AC_MAINS_VOLTAGE yields the 160 V entry
            // above, and any id outside the five local keys is resolved by the base alone.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details)
                   || base.TryExtractStateDetails(stateDetailsId, out details);
        }

        #endregion PRIVATE AND PROTECTED METHODS
    }
}

/*
 * Defines the 8-channel DC Rider model and its state detail overrides. Three static tables are
 * used: one keyed by state descriptor, one keyed by component type and then by enum, and one keyed
 * by enum alone. Each TryExtractStateDetails overload checks its own table first and calls the
 * base overload only on a miss, so entries here take priority over inherited details.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Components.Descriptors;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.DCRider.Models
{
    public class DCRider08Model : DCRiderAes67Model
    {
        /// <summary>
        /// Holds a single entry, for MaxMainsCurrentStateDescriptor.Instance, in ampere.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 6, 4, 6, 1, 3, UnitMeasure.Ampere)
                },

            };

        /// <summary>
        /// The outer key is compared by exact Type, so only components whose type is Way itself
        /// pick up these five overrides. A subclass of Way would not match.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>>
        {
            {typeof(Way),new Dictionary<Enum, IStateDetails>
            {
                {BaseSignalOutput.StateDetailsEnum.DigitalGain, new NumericalChangeableStateDetails(0,0,50,0.01,5,UnitMeasure.Volt)},
                {BaseSignalOutput.StateDetailsEnum.AnalogGain, new NumericalChangeableStateDetails(0,0,50,0.01,5,UnitMeasure.Volt)},
                {OutputProcessingLine.StateDetailsEnum.PeakLimiterThreshold, new NumericalChangeableStateDetails(0,0,200,1,50,UnitMeasure.Watt)},
                {BaseSignalOutput.StateDetailsEnum.FinalClippingThreshold, new NumericalChangeableStateDetails(0,0,30,0.01,2,UnitMeasure.Ampere)},
                {BaseSignalOutput.StateDetailsEnum.OutputClippingThreshold, new NumericalChangeableStateDetails(0,0,30,0.01,2,UnitMeasure.Ampere)}
            }}
        };

        /// <summary>
        /// These entries apply to any component type. They are used when the type-specific lookup
        /// is not involved.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails>
        {
            {
                StateDetailsMaxSupportedThresholdEnum.TwentyVolts,
                new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.TwoVolts,
                new NumericalChangeableStateDetails(0, 0, 50, 0.1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.TwoVoltsForPeakLimiter,
                new NumericalChangeableStateDetails(0, 0, 50, 0.1, 1, UnitMeasure.Volt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.Twohundred,
                new NumericalChangeableStateDetails(0, 0, 200, 0.1, 1, UnitMeasure.Watt)
            },
            {
                StateDetailsMaxSupportedThresholdEnum.Thirty,
                new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Ampere)
            }
        };

        /// <summary>
        /// Passes "08" as the version and "408" as the user version.
        /// </summary>
        public DCRider08Model()
            : base(version: "08",userVersion: "408")
        {
            
        }
        /// <summary>
        /// The three counts are all 8. DCRiderEntity's two-argument constructor reads the input and
        /// output counts.
        /// </summary>
        public override int NumberOfAes67Sources => 8;
        public override int NumberOfInputChannels => 8;
        public override int NumberOfOutputChannels => 8;

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // If the descriptor is missing here, the base result and its out value are returned.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // Because && binds tighter than ||, this reads as (type found and enum found) or base.
            // For example, PeakLimiterThreshold with typeof(Way) returns the Watt entry, while a
            // known type with an unlisted enum still falls through to the base.
            return m_stateDetailsOverrideRegister.TryGetValue(forType, out var valueRegister) && valueRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId,forType, out details);
        }
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // For example, StateDetailsMaxSupportedThresholdEnum.Thirty resolves here to the
            // Ampere entry, and any other enum is passed to the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}

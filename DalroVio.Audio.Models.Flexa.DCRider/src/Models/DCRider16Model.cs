/*
 * Defines the 16-channel DC Rider model. Its state detail tables match the 08 model entry for
 * entry. Each TryExtractStateDetails overload looks in its own table first and calls the base
 * overload only when the key is absent, so these values override inherited ones for this model.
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
    public class DCRider16Model : DCRiderAes67Model
    {
        /// <summary>
        /// Its only key is MaxMainsCurrentStateDescriptor.Instance, so every other descriptor
        /// resolves through the base class.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new Dictionary<StateDescriptor, IStateDetails>
            {
                {
                    MaxMainsCurrentStateDescriptor.Instance,
                    new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 6, 4, 6, 1, 3, UnitMeasure.Ampere)
                },

            };

        /// <summary>
        /// The lookup on typeof(Way) is exact. Components of other types, including types derived
        /// from Way, fall back to the base details.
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
        /// Keyed by threshold enum alone, without regard to which component type asks.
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
        /// Passes "16" as the version and "8016" as the user version.
        /// </summary>
        public DCRider16Model()
            : base(version: "16", userVersion: "8016")
        {
        }
        /// <summary>
        /// The source count and the channel counts are all 16. DCRiderEntity uses the channel
        /// counts when no explicit counts are given.
        /// </summary>
        public override int NumberOfAes67Sources => 16;
        public override int NumberOfInputChannels => 16;
        public override int NumberOfOutputChannels => 16;

        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details)
        {
            // A miss here leaves the result to the base overload, including the out value.
            return m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) ||
                   base.TryExtractStateDetails(descriptor, out details);
        }
        protected override bool TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details)
        {
            // This evaluates as (A && B) || C. For example, DigitalGain with typeof(Way) hits the
            // override table, while AnalogGain with any other type goes to the base.
            return m_stateDetailsOverrideRegister.TryGetValue(forType,out var valueRegister) && valueRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, forType,out details);
        }
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // For example, TwoVoltsForPeakLimiter resolves here to its Volt entry, and an enum not
            // listed falls back to the base.
            return m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) ||
                   base.TryExtractStateDetails(stateDetailsId, out details);
        }
    }
}

/*
 * Supplies the fixed state details for the 16K model through three lookup overrides, one for each
 * kind of key. Each override tries its own static table and asks the base class only on a miss, so
 * entries here take precedence for their keys. Only the voltage and power figures differ from the
 * 12K model, at 210 V and 5200 W; the current and mains-current entries are identical.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.Nova._4XLSeries.Aes67 {
    public class Nova4XL16KAes67Model : Nova4XLAes67BasedModel {

        /// <summary>
        /// One entry, keyed by the shared descriptor instance that also appears inside its details.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister =
            new Dictionary<StateDescriptor, IStateDetails> {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 19, 4, 19, 1, 3, UnitMeasure.Ampere) },
            };

        /// <summary>
        /// Applies only when forType is exactly Way; the power entry passes 1 and 50 where the
        /// voltage entries pass 0.01 and 5 and the current entries 0.01 and 2.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>> {
            {
                typeof(Way), new Dictionary<Enum, IStateDetails>{
                    { BaseSignalOutput.StateDetailsEnum.Voltage_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 210, 0.01, 5, UnitMeasure.Volt) },
                    { BaseSignalOutput.StateDetailsEnum.Voltage_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 210, 0.01, 5, UnitMeasure.Volt) },
                    { OutputProcessingLine.StateDetailsEnum.Power_Value_in_Watts, new NumericalChangeableStateDetails(0, 0, 5200, 1, 50, UnitMeasure.Watt) },
                    { BaseSignalOutput.StateDetailsEnum.Current_Warning_Threshold,  new NumericalChangeableStateDetails(0, 0, 70, 0.01, 2, UnitMeasure.Ampere) },
                    { BaseSignalOutput.StateDetailsEnum.Current_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 2, UnitMeasure.Ampere) },
                }
            }
        };

        /// <summary>
        /// Serves untyped lookups with the same 210 V, 70 A and 5200 W figures, passing 0.1 and 1
        /// for every entry.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
            { StateDetailsMaxSupportedThresholdEnum.Voltage_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 210, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.Voltage_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 210, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.Current_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.Power_Value_in_Watts, new NumericalChangeableStateDetails(0, 0, 5200, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.Current_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Ampere) },
        };

        public Nova4XL16KAes67Model() : base("16K") { }

        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details) {
            Dictionary<Enum, IStateDetails> r;
            // A hit requires both the type and the id; otherwise, including a known type lacking
            // the id, the base decides and sets details.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out r) && r.TryGetValue(stateDetailsId, out details)) // Use Type to override method
                return true;
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        /// <summary>
        /// A local miss sets details to null before the base call overwrites it.
        /// </summary>
        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}

/*
 * Supplies the fixed state details for the 12K model through three lookup overrides, one for each
 * kind of key. Each override checks its own static table first and asks the base class only on a
 * miss, so an entry here shadows whatever the base would return for the same key. The tables are
 * static, built once and shared by every instance, and the lookups only read them.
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
    public class Nova4XL12KAes67Model : Nova4XLAes67BasedModel {

        /// <summary>
        /// Keyed by descriptor object; the single entry uses
        /// MaxMainsCurrentStateDescriptor.Instance both as its key and inside its details, with the
        /// same numbers as the 16K model.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister =
            new Dictionary<StateDescriptor, IStateDetails> {
                { MaxMainsCurrentStateDescriptor.Instance, new NumericalChangeableStateDetails(MaxMainsCurrentStateDescriptor.Instance, 19, 4, 19, 1, 3, UnitMeasure.Ampere) },
            };

        /// <summary>
        /// The outer key is an exact Type, so a subclass of Way finds no entry here and goes to the
        /// base. The inner table mixes two enum types, but boxed enum keys compare by type as well
        /// as value, so members of different enums never collide.
        /// </summary>
        private static readonly Dictionary<Type, Dictionary<Enum, IStateDetails>> m_stateDetailsOverrideRegister = new Dictionary<Type, Dictionary<Enum, IStateDetails>> {
            {
                typeof(Way), new Dictionary<Enum, IStateDetails>{
                    { BaseSignalOutput.StateDetailsEnum.Voltage_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 180, 0.01, 5, UnitMeasure.Volt) },
                    { BaseSignalOutput.StateDetailsEnum.Voltage_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 180, 0.01, 5, UnitMeasure.Volt) },
                    { OutputProcessingLine.StateDetailsEnum.Power_Value_in_Watts, new NumericalChangeableStateDetails(0, 0, 4000, 1, 50, UnitMeasure.Watt) },
                    { BaseSignalOutput.StateDetailsEnum.Current_Warning_Threshold,  new NumericalChangeableStateDetails(0, 0, 70, 0.01, 2, UnitMeasure.Ampere) },
                    { BaseSignalOutput.StateDetailsEnum.Current_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 2, UnitMeasure.Ampere) },
                }
            }
        };

        /// <summary>
        /// Serves lookups made without a target type. Its voltage, current and power figures match
        /// the Way table (180 V, 70 A, 4000 W), but every entry passes 0.1 and 1 where the Way
        /// table passes 0.01 or 1 and then 5, 50 or 2.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new Dictionary<Enum, IStateDetails> {
            { StateDetailsMaxSupportedThresholdEnum.Voltage_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 180, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.Voltage_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 180, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.Current_Error_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.Power_Value_in_Watts, new NumericalChangeableStateDetails(0, 0, 4000, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.Current_Warning_Threshold, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Ampere) },
        };

        public Nova4XL12KAes67Model() : base("12K") { }

        protected override Boolean TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails details) =>
            m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details) || base.TryExtractStateDetails(descriptor, out details);

        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, Type forType, out IStateDetails details) {
            Dictionary<Enum, IStateDetails> r;
            // Both lookups must hit, so a known type without the requested id still falls through
            // to the base. A null forType makes TryGetValue throw instead of falling back.
            if (m_stateDetailsOverrideRegister.TryGetValue(forType, out r) && r.TryGetValue(stateDetailsId, out details)) // Use Type to override method
                return true;
            return base.TryExtractStateDetails(stateDetailsId, forType, out details);
        }

        protected override Boolean TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details) =>
            m_stateDetailsRegister.TryGetValue(stateDetailsId, out details) || base.TryExtractStateDetails(stateDetailsId, out details);
    }
}

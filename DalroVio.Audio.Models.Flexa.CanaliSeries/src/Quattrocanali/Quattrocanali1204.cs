/*
 * Describes one Quattrocanali model with Dante, covering the 1204 and 2404 configuration, by
 * adding model-specific state ranges on top of those inherited from QuattrocanaliDante. State
 * lookups go through two TryExtractStateDetails overloads, one keyed by StateDescriptor and one by
 * enum value. Each checks its own static dictionary first and falls back to the base class, so an
 * entry here overrides an inherited one with the same key. initChangeableRange fills one range
 * table for each DIP switch position (SW1, SW2, SW3), which lets the allowed limits depend on how
 * the unit is switched.
 */
using DalroVio.Audio.Common;
using DalroVio.Audio.Common.Flexa;
using DalroVio.Audio.Components;
using DalroVio.Audio.Components.Details;
using DalroVio.Audio.Models.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Components.Descriptors;
using DalroVio.Audio.Models.Flexa.Enums;
using DalroVio.Entities.Components;
using DalroVio.Globalization;
using System;
using System.Collections.Generic;

namespace DalroVio.Audio.Models.Flexa.CanaliSeries.Quattrocanali
{
    /// <summary>
    /// Represents the 4 Channels Quattrocanali 1204 and 2404 (the 120-240 configuration) with DANTE. 
    /// </summary>
    public class Quattrocanali1204 : QuattrocanaliDante
    {
        #region StateDetails
        /// <summary>
        /// Static, so all instances share it. Only the maximum mains current descriptor is
        /// overridden here; any other descriptor misses this table and is resolved by the base
        /// class. Lookup succeeds only when the caller passes a descriptor equal to
        /// MaxMainsCurrentStateDescriptor.Instance.
        /// </summary>
        private static readonly Dictionary<StateDescriptor, IStateDetails> m_stateDetailsDescriptorRegister = new()
        {
            {
                MaxMainsCurrentStateDescriptor.Instance,
                new NumericalChangeableStateDetails(
                    descriptor: MaxMainsCurrentStateDescriptor.Instance,
                    9d,
                    3d,
                    9d,
                    1d,
                    3d,
                    UnitMeasure.Ampere)
            }
        };

        /// <summary>
        /// Keyed by boxed enum values, and Enum equality compares both type and value, so a value
        /// from another enum type with the same number will not match. These entries are
        /// switch-independent, unlike the ChangeableRange tables. STD_TATsCatalogDataTemp appears
        /// only here and is not added for any switch position.
        /// </summary>
        private static readonly Dictionary<Enum, IStateDetails> m_stateDetailsRegister = new()
        {
            { StateDetailsMaxSupportedThresholdEnum.STD_6dBInB1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Watt) },
            { StateDetailsMaxSupportedThresholdEnum.STD_6dBInV1, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Ampere) },
            { StateDetailsMaxSupportedThresholdEnum.STD_6dBInV2, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt) },
            { StateDetailsMaxSupportedThresholdEnum.STD_TATsCatalogDataTemp, new NumericalChangeableStateDetails(0, 0, 1200, 0.1, 1, UnitMeasure.Celsius) },
            { StateDetailsMaxSupportedThresholdEnum.STD_TATsNom, new NumericalChangeableStateDetails(0, 0, 30, 0.1, 1, UnitMeasure.Volt) },
        };

        /// <inheritdoc/>
        public override string SnapshotModel => string.Format("CH4-{0}-{1}", 4, 1);

        /// <inheritdoc/>
        protected override bool TryExtractStateDetails(StateDescriptor descriptor, out IStateDetails? details)
        {
            // On a hit, the model-specific entry is returned and the base class is never
            // consulted. On a miss, TryGetValue leaves details null, and the base call then
            // overwrites it, so that null never reaches the caller unchecked.
            if (m_stateDetailsDescriptorRegister.TryGetValue(descriptor, out details))
                return true;
            return base.TryExtractStateDetails(descriptor, out details);
        }

        /// <inheritdoc/>
        protected override bool TryExtractStateDetails(Enum stateDetailsId, out IStateDetails details)
        {
            // The null-forgiving operator is needed because this overload's out parameter is
            // non-nullable, while TryGetValue writes default (null) on a miss. In that case the
            // base call below reassigns details before it is returned.
            if (m_stateDetailsRegister.TryGetValue(stateDetailsId, out details!))
                return true;
            return base.TryExtractStateDetails(stateDetailsId, out details);
        }
        #endregion StateDetails

        /// <inheritdoc/>
        protected override void initChangeableRange()
        {
            // The SW1 table has eight entries. Unlike SW2 and SW3, it has no STD_TATsNom entry, so
            // under SW1 a lookup for that key finds nothing in this table.
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_CURRENT_LIMIT_, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_VOLTAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 80, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_LEAKAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 30, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW1].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_MONITORING_LIMIT_, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW1].Add(OutputProcessingLine.StateDetailsEnum.OutputLoad, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInB1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV1, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW1].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV2, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));

            // SW2 sits below SW3 on several limits. For example, the third argument of
            // OUTPUT_VOLTAGE_LIMIT_ is 80 under SW1, 100 under SW2 and 140 under SW3. The
            // OutputLoad entry is the same (0, 0, 1500, 1, 100 in watts) in all three positions.
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_CURRENT_LIMIT_, new NumericalChangeableStateDetails(0, 0, 70, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_VOLTAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_LEAKAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_MONITORING_LIMIT_, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW2].Add(OutputProcessingLine.StateDetailsEnum.OutputLoad, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInB1, new NumericalChangeableStateDetails(0, 0, 70, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV2, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            // STD_TATsNom is added only for SW2 and SW3, with identical arguments in both.
            ChangeableRange[DipSwitch.SW2].Add(StateDetailsMaxSupportedThresholdEnum.STD_TATsNom, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));

            // SW3 has the highest third argument for the current limit (100, against 70 under SW1
            // and SW2). Its threshold entries match SW1's rather than SW2's.
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_CURRENT_LIMIT_, new NumericalChangeableStateDetails(0, 0, 100, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_VOLTAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 140, 0.01, 5, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_LEAKAGE_LIMIT_, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW3].Add(BaseSignalOutput.StateDetailsEnum.OUTPUT_MONITORING_LIMIT_, new NumericalChangeableStateDetails(0, 0, 45, 0.01, 5, UnitMeasure.Ampere));
            ChangeableRange[DipSwitch.SW3].Add(OutputProcessingLine.StateDetailsEnum.OutputLoad, new NumericalChangeableStateDetails(0, 0, 1500, 1, 100, UnitMeasure.Watt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInB1, new NumericalChangeableStateDetails(0, 0, 100, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV1, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.STD_6dBInV2, new NumericalChangeableStateDetails(0, 0, 140, 0.1, 1, UnitMeasure.Volt));
            ChangeableRange[DipSwitch.SW3].Add(StateDetailsMaxSupportedThresholdEnum.STD_TATsNom, new NumericalChangeableStateDetails(0, 0, 45, 0.1, 1, UnitMeasure.Ampere));
        }

        /// <summary>
        /// Initializes a new instance of this entity model.
        /// </summary>
        public Quattrocanali1204() : base("Q", "1204-2404", "1204")
        {
        }
    }
}
